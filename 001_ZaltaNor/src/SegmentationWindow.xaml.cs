using System.Windows;
using System.Windows.Controls;

namespace ZaltaNor
{
    /// <summary>
    /// Shows the marks, lets the user choose symptoms and the sub-segment length, and plots the
    /// computed symptoms under the marks.
    /// </summary>
    public partial class SegmentationWindow : Window
    {
        private readonly ApplicationDataContext _applicationDataContext;

        public SegmentationWindow(ApplicationDataContext applicationDataContext)
        {
            InitializeComponent();
            _applicationDataContext = applicationDataContext;
            DataContext = applicationDataContext;
            // The length is set before the first computation and again on every choice.
            SetDurationOfSubsegments();
            DurationComboBox.SelectionChanged += (sender, args) => SetDurationOfSubsegments();
        }

        private void SetDurationOfSubsegments()
        {
            _applicationDataContext.SetDurationOfSubsegments(((ComboBoxItem) DurationComboBox.SelectedItem).Content.ToString());
        }
    }
}
