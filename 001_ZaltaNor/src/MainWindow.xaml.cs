/*
 * Turns the window's buttons into property sets on one ApplicationDataContext, which is created
 * with this window and serves as its data context. LoadingStart, LoadingEnd and
 * CloseSegmentationWindow let other code drive the window; the polysomnogram, for example, calls
 * LoadingEnd. At most one segmentation window is tracked, and the field is cleared when that
 * window closes, so the next click creates a fresh one.
 */
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Microsoft.Win32;

namespace ZaltaNor
{
    /// <summary>
    /// Opens and closes the recording and the marking file, loads the chosen signals and opens the
    /// segmentation window; the data context does the work.
    /// </summary>
    public partial class MainWindow : Window
    {
        private readonly ApplicationDataContext _applicationDataContext;
        private SegmentationWindow _segmentationWindow;

        public MainWindow()
        {
            InitializeComponent();
            _applicationDataContext = new ApplicationDataContext(this);
            DataContext = _applicationDataContext;
        }

        public void LoadingStart()
        {
            LoadingOverlay.Visibility = Visibility.Visible;
        }

        public void LoadingEnd()
        {
            LoadingOverlay.Visibility = Visibility.Collapsed;
        }

        public void CloseSegmentationWindow()
        {
            if (_segmentationWindow != null)
                _segmentationWindow.Close();
        }

        /// <summary>
        /// Another recording first closes the one that is open.
        /// </summary>
        private void OpenRecordingButton_OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var path = OpenFile("EdfFileFilter");
            if (path == null) return;
            // Clearing the flag before setting the new path makes the later true a real change,
            // even when a recording was already open.
            _applicationDataContext.IsSourceFileSet = false;
            _applicationDataContext.SourceFile = path;
            _applicationDataContext.IsSourceFileSet = true;
        }

        private void CloseRecordingButton_OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            _applicationDataContext.IsSourceFileSet = false;
        }

        private void OpenMarkingButton_OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var path = OpenFile("MarkingFileFilter");
            if (path != null)
                _applicationDataContext.MarkupFile = path;
        }

        private void LoadSignalsButton_OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The list items are cast to strings; an empty selection sends an empty array.
            _applicationDataContext.RequiredSignals = SignalsListBox.SelectedItems.Cast<string>().ToArray();
        }

        /// <summary>
        /// One segmentation window at a time, shown beside this one.
        /// </summary>
        private void SegmentationButton_OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (_segmentationWindow != null)
            {
                _segmentationWindow.Activate();
                return;
            }

            // The data context is told before the window is built, because the window's
            // constructor already calls into it.
            _applicationDataContext.SegmentationWindowShow();
            _segmentationWindow = new SegmentationWindow(_applicationDataContext) {Owner = this};
            _segmentationWindow.Closed += (o, args) =>
            {
                // Clearing the field lets the next click create a new window, and the data context
                // learns the window is gone.
                _segmentationWindow = null;
                _applicationDataContext.SegmentationWindowClosed();
            };
            _segmentationWindow.Show();
        }

        private static string OpenFile(string filterResourceKey)
        {
            var dialog = new OpenFileDialog {Filter = (string) Application.Current.Resources[filterResourceKey]};
            // ShowDialog returns a nullable bool; cancelling or closing the dialog gives null, and
            // callers then do nothing.
            return dialog.ShowDialog() == true ? dialog.FileName : null;
        }
    }
}
