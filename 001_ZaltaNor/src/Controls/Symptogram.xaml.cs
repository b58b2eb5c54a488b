/*
 * Renders an array of symptoms as one OxyPlot chart, with each symptom drawn as stair-step lines
 * in its own horizontal band that shares a common date-time X axis. The Symptoms and
 * SymptogramDateTimeAxis dependency properties both route changes into one callback, which
 * rebuilds only once both are non-null and then ends the main window's loading state. SetPlotModel
 * either builds a fresh model or strips the existing one back to its first axis, then adds one Y
 * axis per symptom and one series per segment list. Series find their band through a Y axis key
 * equal to the symptom's index.
 */
using ZaltaNor.Helpers;
using ZaltaNor.Models;
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace ZaltaNor.Controls
{
    public partial class Symptogram : UserControl, INotifyPropertyChanged
    {
        #region Dependancy Properties Infrastructure

        /// <summary>
        /// Each element gets its own stacked Y axis band, in array order from top to bottom;
        /// assigning it triggers a rebuild once the date-time axis is also set.
        /// </summary>
        public Symptom[] Symptoms
        {
            get => (Symptom[])GetValue(SymptomsProperty);
            set => SetValue(SymptomsProperty, value);
        }

        /// <summary>
        /// Added to the model only when SetPlotModel builds a new model; a rebuild of an existing
        /// model keeps whatever axis sits at index 0 instead.
        /// </summary>
        public DateTimeAxis SymptogramDateTimeAxis
        {
            get => (DateTimeAxis)GetValue(SymptogramDateTimeAxisProperty);
            set => SetValue(SymptogramDateTimeAxisProperty, value);
        }

        #endregion Dependancy Properties Infrastructure

        #region Symptogram
        private PlotModel _plotModel;

        /// <summary>
        /// Raises PropertyChanged only when a different instance is assigned, and SetPlotModel
        /// reuses the current model. So this fires only on the first build, and later rebuilds show
        /// up through InvalidatePlot instead.
        /// </summary>
        public PlotModel PlotModel
        {
            get
            {
                return _plotModel;
            }
            set
            {
                if (value == _plotModel)
                    return;

                _plotModel = value;
                NotifyPropertyChanged(PlotModelPropertyName);
            }
        }

        /// <summary>
        /// Runs when either dependency property changes; until both are set, changes are ignored
        /// and LoadingEnd is not called.
        /// </summary>
        private static void SymptogramPropertyChanged(DependencyObject dpo, DependencyPropertyChangedEventArgs e)
        {
            Symptogram symptogram = (Symptogram)dpo;
            if (symptogram.Symptoms == null || symptogram.SymptogramDateTimeAxis == null)
                return;

            symptogram.SetPlotModel();
            symptogram.MainWindow.LoadingEnd();
        }

        /// <summary>
        /// Refills the plot from Symptoms. Each symptom's ValuesBySegments lists each become a
        /// separate StairStepSeries. Within a list, every segment adds its start point, and only
        /// the last segment adds its end point.
        /// </summary>
        public void SetPlotModel()
        {
            PlotModel pm;
            Axis symptogramDateTimeAxis;
            if (PlotModel == null)
            {
                pm = new PlotModel()
                {
                    IsLegendVisible = false
                };

                pm.Axes.Add(SymptogramDateTimeAxis);
            }
            else
            {
                pm = PlotModel;
                pm.Series.Clear();

                // The first axis is taken to be the X axis and kept; every Y axis from the
                // previous build is dropped, because SetAxisY adds them again below.
                symptogramDateTimeAxis = pm.Axes[0];
                pm.Axes.Clear();
                pm.Axes.Add(symptogramDateTimeAxis);
            }

            int i = 0;
            Segment previousSegment;
            StairStepSeries stairStepSeries;
            int j;
            bool isSeriesColorSet;
            foreach (Symptom symptom in Symptoms)
            {
                SetAxisY(pm, i, Symptoms.Length, symptom);

                // Reset per symptom, so a symptom's lines are never joined to the previous
                // symptom's last segment.
                previousSegment = null;
                foreach (List<Segment> symptomValue in symptom.ValuesBySegments)
                {
                    stairStepSeries = SetStairStepSeries(i, symptom);
                    pm.Series.Add(stairStepSeries);

                    j = 0;
                    isSeriesColorSet = false; 
                    foreach (Segment segment in symptomValue)
                    {
                        // The whole series takes the colour of its list's first segment; colours
                        // of later segments in the same list are not applied.
                        if (!isSeriesColorSet)
                            stairStepSeries.Color = OxyColor.FromArgb(segment.Color.A, segment.Color.R, segment.Color.G, segment.Color.B);
                        isSeriesColorSet = true;

                        // Bridges consecutive lists with a vertical step: if the last list ended
                        // with EndX=10 at value 3 and this segment starts at 10 with value 5, the
                        // points (10,3) then (10,5) are added. The check runs for every segment of
                        // the list, not just the first.
                        if (previousSegment != null && previousSegment.EndX == segment.StartX)
                            stairStepSeries.Points.Add(new DataPoint(segment.StartX, previousSegment.Value));

                        stairStepSeries.Points.Add(new DataPoint(segment.StartX, segment.Value));
                        // A stair-step series holds each value until the next point, so only the
                        // final segment needs an explicit end point. It also becomes the segment
                        // the next list may join to.
                        if (j == symptomValue.Count - 1)
                        {
                            stairStepSeries.Points.Add(new DataPoint(segment.EndX, segment.Value));
                            previousSegment = segment;
                        }

                        j++;
                    }
                }

                i++;
            }

            PlotModel = pm;
            // Passing true makes OxyPlot re-read the series points, which is needed because the
            // same model object may have been refilled in place.
            PlotModel.InvalidatePlot(true);
        }

        /// <summary>
        /// Must match the PlotModel property name so bindings to PlotModel pick up the
        /// notification.
        /// </summary>
        public static readonly string PlotModelPropertyName = "PlotModel";
        /// <summary>
        /// Gives symptom i an equal share of the vertical space, with index 0 at the top. For
        /// count=3: i=0 spans 2/3 to 1, i=1 spans 1/3 to 2/3, and i=2 spans 0 to 1/3. The Key is
        /// the invariant-culture index, matching the YAxisKey set in SetStairStepSeries.
        /// </summary>
        private void SetAxisY(PlotModel pm, int i, int count, Symptom symptom) 
        {
            string name = (symptom.SymptomRange != null) ? $"{symptom.Signal} {symptom.ComputationalMethod.GetStringValue()}{System.Environment.NewLine}{symptom.SymptomRange.GetStringValue()}" : $"{symptom.Signal} {symptom.ComputationalMethod.GetStringValue()}{System.Environment.NewLine}";
            double scalar = 1d / count;
            
            var y1 = new LinearAxis()
            {
                MajorGridlineStyle = LineStyle.None,
                MinorGridlineStyle = LineStyle.Dot,
                EndPosition = (count - i) * scalar,
                StartPosition = (count - i - 1) * scalar,
                Key = i.ToString(CultureInfo.InvariantCulture),
                Title = name + string.Format(" [{0} Hz]{1}", symptom.SamplingFrequency, System.Environment.NewLine),
                TitleFontSize = 10,
                Unit = GetPhysicalDimension(symptom),
                IsZoomEnabled = false,
                IsPanEnabled = false
            };

            pm.Axes.Add(y1);
        }

        /// <summary>
        /// In the tracker text, {0} is the series title, {1} the X axis title, {2} the X value
        /// shown as a time of day, and {4} the Y value. The Y label falls back to the application's
        /// "Value" resource when the symptom has no unit.
        /// </summary>
        private StairStepSeries SetStairStepSeries(int i, Symptom symptom)
        {
            string name = (symptom.SymptomRange != null) ? $"{symptom.Signal} {symptom.ComputationalMethod.GetStringValue()} {symptom.SymptomRange.GetStringValue()}" : $"{symptom.Signal} {symptom.ComputationalMethod.GetStringValue()}";

            StairStepSeries stairStepSeries = new StairStepSeries();
            string physicalDimension = GetPhysicalDimension(symptom);
            stairStepSeries.TrackerFormatString = "{0}" + System.Environment.NewLine + "{1}: {2:HH:mm:ss.fff}" + System.Environment.NewLine + ((string.IsNullOrEmpty(physicalDimension)) ? (string)Application.Current.Resources["Value"] : physicalDimension) + ": {4}";
            stairStepSeries.YAxisKey = i.ToString(CultureInfo.InvariantCulture);
            stairStepSeries.Title = name + string.Format(" [{0} Hz]", symptom.SamplingFrequency);

            return stairStepSeries;
        }

        /// <summary>
        /// Derives the Y unit from the computational method. FFT appends "/Hz" to the signal's
        /// unit, the PSD methods are always "dB/Hz", and the statistics keep the signal's own unit.
        /// Any other method yields null, which leaves the axis unit empty.
        /// </summary>
        private string GetPhysicalDimension(Symptom symptom)
        {
            switch (symptom.ComputationalMethod)
            {
                case Enumerations.ComputationalMethod.FFT:
                    return symptom.PhysicalDimension + "/Hz";

                case Enumerations.ComputationalMethod.PSDA:
                case Enumerations.ComputationalMethod.PSDR:
                    return "dB/Hz";

                case Enumerations.ComputationalMethod.STD:
                case Enumerations.ComputationalMethod.MIN:
                case Enumerations.ComputationalMethod.MAX:
                case Enumerations.ComputationalMethod.MEAN:
                    return symptom.PhysicalDimension;

                default:
                    return null;
            }
        }
        #endregion Symptogram

        #region Instruments

        /// <summary>
        /// Both properties bind two-way by default and share SymptogramPropertyChanged, so setting
        /// them in either order ends in one full rebuild.
        /// </summary>
        public static readonly DependencyProperty SymptomsProperty =
            DependencyProperty.Register("Symptoms", typeof(Symptom[]), typeof(Symptogram), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, SymptogramPropertyChanged));

        public static readonly DependencyProperty SymptogramDateTimeAxisProperty =
            DependencyProperty.Register("SymptogramDateTimeAxis", typeof(DateTimeAxis), typeof(Symptogram), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, SymptogramPropertyChanged));

        #endregion Instruments

        #region Utils
        /// <summary>
        /// Casts the application's main window; this throws if that window is not a MainWindow.
        /// </summary>
        private MainWindow MainWindow
        {
            get
            {
                return (MainWindow)Application.Current.MainWindow;
            }
        }
        #endregion Utils

        #region Constructors

        public Symptogram()
        {
            InitializeComponent();
        }

        #endregion Constructors

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises this object's PropertyChanged event.
        /// </summary>
        /// <param name="propertyName">The property that has a new value.</param>
        protected void NotifyPropertyChanged(string propertyName)
        {
            // While suppressed, notifications are dropped rather than queued.
            if (this.IsNotifyPropertyChangedSupress)
                return;

            var e = new PropertyChangedEventArgs(propertyName);

            // The overridable hook runs before subscribers are notified.
            this.OnPropertyChanged(e);

            // Reading the delegate into a local keeps a handler removed on another thread from
            // nulling it between the check and the call.
            var propertyChanged = this.PropertyChanged;
            if (propertyChanged != null)
            {
                propertyChanged(this, e);
            }
        }

        /// <summary>
        /// Can be overridden in inheriting classes in order to process event.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {

        }

        /// <summary>
        /// When set true, stops firing PropertyChanged event
        /// and when setting back to false, fires empty property
        /// changed event.
        /// </summary>
        /// <param name="supress"></param>
        protected virtual void SetSupressNotifyPropertyChangedEvent(bool supress)
        {
            var current = this.IsNotifyPropertyChangedSupress;
            this.IsNotifyPropertyChangedSupress = supress;

            // If setting back to false when supress was true, force property
            // changed event so everything databinding is updated.
            if (current && !supress)
            {
                // A null property name tells WPF bindings that every property may have changed.
                this.NotifyPropertyChanged(null);
            }
        }

        /// <summary>
        /// Determines if generation of PropertyChanged events for this
        /// object should be supressed.
        /// </summary>
        protected bool IsNotifyPropertyChangedSupress = false;

        #endregion INotifyPropertyChanged
    }
}
