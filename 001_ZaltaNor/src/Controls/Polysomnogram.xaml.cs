/*
 * Shows the loaded signals one 30-second epoch at a time in an OxyPlot model, and lets the user
 * mark that epoch. When the records change, the control sets the slider range, draws the first
 * epoch and hides the main window's loading overlay. Slider moves and the back and next buttons
 * redraw the plot. Marking copies the bound annotation list, adds a span and assigns the copy
 * back. The signal info must hold every record label before the records are set, because drawing
 * looks up each label's sampling frequency there.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using EDFToolkit;
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;
using ZaltaNor.Models;
using Annotation = ZaltaNor.Models.Annotation;

namespace ZaltaNor.Controls
{
    /// <summary>
    /// Shows the loaded signals one 30-second epoch at a time and marks the epoch shown.
    /// </summary>
    public partial class Polysomnogram : UserControl, INotifyPropertyChanged
    {
        private const int EpochSeconds = 30;

        private PlotModel _plotModel;

        public Polysomnogram()
        {
            InitializeComponent();
            // Runs after InitializeComponent, which is what creates MarkupCombobox; the combo box
            // receives this control.
            MarkupCombobox.SetPolysomnogram(this);
        }

        #region PlotModel Property
        public static readonly string PlotModelPropertyName = "PlotModel";

        public PlotModel PlotModel
        {
            get { return _plotModel; }
            set
            {
                // PlotModel has no equality override here, so this compares references: assigning
                // the same model again raises no change notice.
                if (value == _plotModel) return;
                _plotModel = value;
                NotifyPropertyChanged(PlotModelPropertyName);
            }
        }
        #endregion

        #region Dependency Properties

        /// <summary>
        /// Only this property has a change callback, so setting the records is what draws the plot.
        /// </summary>
        public static readonly DependencyProperty EdfRecordsBySignalLabelProperty =
            DependencyProperty.Register("EdfRecordsBySignalLabel", typeof(Dictionary<string, List<float>>), typeof(Polysomnogram),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, EdfRecordsBySignalLabelChanged));

        public Dictionary<string, List<float>> EdfRecordsBySignalLabel
        {
            get { return (Dictionary<string, List<float>>)GetValue(EdfRecordsBySignalLabelProperty); }
            set { SetValue(EdfRecordsBySignalLabelProperty, value); }
        }

        /// <summary>
        /// Setting this alone redraws nothing; it must already be set when the records arrive.
        /// </summary>
        public static readonly DependencyProperty EdfSignalsInfoBySignalLabelProperty =
            DependencyProperty.Register("EdfSignalsInfoBySignalLabel", typeof(Dictionary<string, EdfSignal>), typeof(Polysomnogram),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public Dictionary<string, EdfSignal> EdfSignalsInfoBySignalLabel
        {
            get { return (Dictionary<string, EdfSignal>)GetValue(EdfSignalsInfoBySignalLabelProperty); }
            set { SetValue(EdfSignalsInfoBySignalLabelProperty, value); }
        }

        /// <summary>
        /// Binds two way, so a mark set here reaches the data context and Markupgram.
        /// </summary>
        public static readonly DependencyProperty MarkupAnnotationsProperty =
            DependencyProperty.Register("MarkupAnnotations", typeof(List<Annotation>), typeof(Polysomnogram),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public List<Annotation> MarkupAnnotations
        {
            get { return (List<Annotation>)GetValue(MarkupAnnotationsProperty); }
            set { SetValue(MarkupAnnotationsProperty, value); }
        }

        /// <summary>
        /// Newly loaded signals are shown from the first epoch, which ends the loading; no signals
        /// hide the control.
        /// </summary>
        private static void EdfRecordsBySignalLabelChanged(DependencyObject dpo, DependencyPropertyChangedEventArgs e)
        {
            var polysomnogram = (Polysomnogram)dpo;
            var records = polysomnogram.EdfRecordsBySignalLabel;
            // A null records dictionary collapses the control and skips drawing.
            polysomnogram.Visibility = records == null ? Visibility.Collapsed : Visibility.Visible;
            if (records == null) return;

            // Each signal's length in seconds is its sample count over its frequency, and the
            // longest one wins. For example, 7,680,000 samples at 256 Hz give 30,000 s. An empty
            // dictionary gives 0.
            var seconds = records.Select(x => x.Value.Count / polysomnogram.EdfSignalsInfoBySignalLabel[x.Key].SamplingFrequency)
                .DefaultIfEmpty(0).Max();
            // The slider's value is the epoch's first second, so the last full epoch starts 30 s
            // before the end. A recording shorter than 30 s gives a maximum of 0.
            polysomnogram.EpochSlider.Maximum = Math.Max(0, seconds - EpochSeconds);
            // If the slider was already at 0, no ValueChanged fires, so the next line draws
            // explicitly. Otherwise the plot is built here and again on the next line.
            polysomnogram.EpochSlider.Value = 0;
            polysomnogram.SetPlotModel();
            // Ends the loading overlay that the main window shows while data is read.
            polysomnogram.MainWindow.LoadingEnd();
        }

        #endregion

        /// <summary>
        /// One band of the plot per signal, the first at the top, over the epoch that starts at the
        /// slider's second. The time axis starts at today's midnight like the data context's axes.
        /// </summary>
        private void SetPlotModel()
        {
            var epochStart = EpochSlider.Value;
            var model = new PlotModel {IsLegendVisible = false};
            // The time axis is fixed to the epoch shown, with zoom and pan turned off, so only the
            // slider moves through the recording.
            model.Axes.Add(new DateTimeAxis
            {
                Position = AxisPosition.Bottom,
                MajorGridlineStyle = LineStyle.Solid,
                StringFormat = "HH:mm:ss",
                Title = (string)Application.Current.Resources["TimeAxis"],
                Minimum = ToX(epochStart),
                Maximum = ToX(epochStart + EpochSeconds),
                IsZoomEnabled = false,
                IsPanEnabled = false
            });

            // The bands stack in the dictionary's key order.
            var labels = EdfRecordsBySignalLabel.Keys.ToArray();
            for (var i = 0; i < labels.Length; i++)
            {
                var values = EdfRecordsBySignalLabel[labels[i]];
                var signal = EdfSignalsInfoBySignalLabel[labels[i]];
                // The key ties each series to its own vertical axis.
                var key = i.ToString(CultureInfo.InvariantCulture);
                // The plot height is split into equal bands with the first label on top. With
                // three labels, i = 0 spans 2/3 to 1 and i = 2 spans 0 to 1/3.
                model.Axes.Add(new LinearAxis
                {
                    Key = key,
                    Title = labels[i],
                    Unit = signal.PhysicalDimension,
                    StartPosition = (labels.Length - i - 1d) / labels.Length,
                    EndPosition = (labels.Length - i) / (double)labels.Length,
                    IsZoomEnabled = false,
                    IsPanEnabled = false
                });

                var series = new LineSeries {YAxisKey = key, Title = labels[i]};
                // With a 60 s epoch start at 256 Hz, samples 15,360 up to 23,040 are drawn. The
                // end is cut to the sample count, so the last epoch may be partial or empty.
                var first = (int)(epochStart * signal.SamplingFrequency);
                var last = Math.Min(values.Count, (int)((epochStart + EpochSeconds) * signal.SamplingFrequency));
                for (var s = first; s < last; s++)
                    series.Points.Add(new DataPoint(ToX(s / signal.SamplingFrequency), values[s]));
                model.Series.Add(series);
            }

            // Assigning raises PropertyChanged, so the view bound to PlotModel redraws.
            PlotModel = model;
        }

        /// <summary>
        /// Marks the epoch shown with the item's text and colour, as a new list so that the bound
        /// views redraw.
        /// </summary>
        public void SetMarkupComboboxMark(ComboBoxItem comboBoxItem)
        {
            // The item's Foreground must be a SolidColorBrush; any other brush makes this cast
            // throw.
            var color = ((SolidColorBrush)comboBoxItem.Foreground).Color;
            // A new list is needed because setting the same list instance would not count as a
            // change, and the bound views would not update.
            var annotations = MarkupAnnotations == null ? new List<Annotation>() : new List<Annotation>(MarkupAnnotations);
            // The mark spans exactly the epoch shown.
            annotations.Add(new Annotation
            {
                MinimumX = ToX(EpochSlider.Value),
                MaximumX = ToX(EpochSlider.Value + EpochSeconds),
                Fill = new AnnotationFill {A = color.A, R = color.R, G = color.G, B = color.B},
                ToolTip = comboBoxItem.Content.ToString()
            });
            MarkupAnnotations = annotations;
        }

        private static double ToX(double seconds)
        {
            // Converts seconds from the recording start to an OxyPlot date value counted from
            // today's UTC midnight. For example, 90 becomes midnight plus 00:01:30.
            return DateTimeAxis.ToDouble(DateTime.UtcNow.Date.AddSeconds(seconds));
        }

        private void EpochSlider_OnValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Before any records are loaded, moving the slider draws nothing.
            if (EdfRecordsBySignalLabel != null)
                SetPlotModel();
        }

        private void BackButton_OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The slider keeps its value within its range, so a step past either end stops at that
            // end.
            EpochSlider.Value -= EpochSeconds;
        }

        private void NextButton_OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            EpochSlider.Value += EpochSeconds;
        }

        #region Utils
        private MainWindow MainWindow
        {
            // Throws if the application's main window is not a MainWindow.
            get { return (MainWindow)Application.Current.MainWindow; }
        }
        #endregion Utils

        #region NotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(string propertyName)
        {
            // Copying the handler first means a listener that unsubscribes between the check and
            // the call causes no null call.
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
