using System.Windows.Controls;

namespace ZaltaNor.Controls
{
    /// <summary>
    /// Interaction logic for NextButton.xaml
    /// </summary>
    public partial class NextButton : UserControl
    {
        /// <summary>
        /// Only loads the XAML icon; the control has no behaviour of its own.
        /// </summary>
        public NextButton()
        {
            InitializeComponent();
        }
    }
}
