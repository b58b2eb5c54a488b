/*
 * A WPF control that turns a list of markup annotations and a shared date-time axis into an
 * OxyPlot model with one horizontal band per distinct tooltip. When either dependency property
 * changes and both are set, the model is rebuilt from scratch. The annotations are grouped by
 * tooltip, and each group gets its own slice of a category axis plus rectangle annotations tied to
 * that slice. With no annotations, a single translucent placeholder rectangle spanning the axis
 * range shows a resource text. The PlotModel property raises PropertyChanged so the view can bind
 * to each new model.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ZaltaNor.Models;
using OxyPlot;
using OxyPlot.Annotations;
using OxyPlot.Axes;
using Annotation = ZaltaNor.Models.Annotation;
using PlotModel = OxyPlot.PlotModel;

namespace ZaltaNor.Controls
{
    /// <summary>
    /// Логика взаимодействия для Markupgram.xaml
    /// </summary>
    public partial class Markupgram : UserControl, INotifyPropertyChanged
    {
        private PlotModel _plotModel;

        public Markupgram()
        {
            InitializeComponent();
        }

        #region PlotModel Property
        public static readonly string PlotModelPropertyName = "PlotModel";

        public PlotModel PlotModel
        {
            get
            {
                return _plotModel;
            }

            set
            {
                // Reassigning the same model instance raises no notification.
                if(value == _plotModel) return;
                _plotModel = value;
                NotifyPropertyChanged(PlotModelPropertyName);
            }
        }

        #endregion

        #region AnnotationsProperty

        public static readonly DependencyProperty MarkupAnnotationsProperty =
           DependencyProperty.Register("MarkupAnnotations", typeof(List<Annotation>), typeof(Markupgram), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, MarkupAnnotationsChanged));

        public List<Annotation> MarkupAnnotations
        {
            get { return (List<Annotation>)GetValue(MarkupAnnotationsProperty); }
            set { SetValue(MarkupAnnotationsProperty, value); }
        }

        /// <summary>
        /// This property shares the same change callback as MarkupAnnotations, so a change to
        /// either one triggers a rebuild.
        /// </summary>
        public static readonly DependencyProperty MarkupgramDateTimeAxisProperty =
           DependencyProperty.Register("MarkupgramDateTimeAxis", typeof(DateTimeAxis), typeof(Markupgram), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, MarkupAnnotationsChanged));

        public DateTimeAxis MarkupgramDateTimeAxis
        {
            get { return (DateTimeAxis)GetValue(MarkupgramDateTimeAxisProperty); }
            set { SetValue(MarkupgramDateTimeAxisProperty, value); }
        }

        private static void MarkupAnnotationsChanged(DependencyObject dpo, DependencyPropertyChangedEventArgs e)
        {
            var m = (Markupgram)dpo;
            // The rebuild waits until both values are set, so it does not matter which binding
            // arrives first.
            if(m.MarkupAnnotations == null || m.MarkupgramDateTimeAxis == null) return;
            m.SetPlotModel();
        }
        #endregion

        public void SetPlotModel()
        {
            // Detaches the shared axis instance from the previous model before it is added to the
            // new one, so two models never hold it at once.
            PlotModel?.Axes.Remove(MarkupgramDateTimeAxis);
            var model = new PlotModel();
            model.IsLegendVisible = false;
            model.Axes.Add(MarkupgramDateTimeAxis);
            // Annotations with equal tooltips fall into one group and so share one band.
            var groups = MarkupAnnotations.ToLookup(x => x.ToolTip);
            var isEmpty = !groups.Any();
            // For example, 3 groups give 20*3+60 = 120 units of height, while the empty case gives
            // a fixed 100.
            PlotView.Height = !isEmpty ? 20 * groups.Count() + 60 : 100;
            if(isEmpty)
            {
                var annotations = new List<Annotation>
                {
                    new Annotation
                    {
                        // Axes[0] is the date-time axis added just above, so the placeholder spans
                        // its whole configured range.
                        MinimumX = model.Axes[0].Minimum,
                        MaximumX = model.Axes[0].Maximum,
                        Fill = new AnnotationFill
                        {
                            A = 25,
                            B = 0,
                            G = 0,
                            R = 0
                        }
                    }
                };
                // The placeholder has no tooltip, so the lookup holds exactly one group and the
                // empty case still draws one band.
                groups = annotations.ToLookup(x => x.ToolTip);
            }
            var index = 0;
            // Groups are ordered by descending key, and index 0 takes the slice that starts at
            // position 0.
            foreach(var group in groups.OrderByDescending(x => x.Key))
            {
                SetAxisY(model, index, groups.Count(), group.Key);
                SetMarkupAnnotations(model, group.Key, group.ToArray(), isEmpty);
                index++;
            }
            this.PlotModel = model;
        }

        private void SetAxisY(PlotModel pm, int i, int count, string key)
        {
            // Each group gets an equal fraction of the plot height; with 4 groups, index 1 spans
            // 0.25 to 0.5.
            var boardSize = 1d / count;
            var y = new CategoryAxis
            {
                Position = AxisPosition.Right,
                MajorGridlineStyle = LineStyle.Solid,
                StartPosition = i * boardSize,
                EndPosition = (i + 1) * boardSize,
                Key = key,
                IsZoomEnabled = false,
                IsPanEnabled = false
            };
            // The single label makes the slice display the group key as its only category.
            y.Labels.Add(key);
            y.Angle = 0;
            pm.Axes.Add(y);
        }

        private void SetMarkupAnnotations(PlotModel pm, string key, IEnumerable<Annotation> annotations, bool empty)
        {
            foreach(var ma in annotations)
            {
                var rectangle = new RectangleAnnotation
                {
                    Fill = !empty ? OxyColor.FromRgb(ma.Fill.R, ma.Fill.G, ma.Fill.B) : OxyColor.FromArgb(ma.Fill.A, ma.Fill.R, ma.Fill.G, ma.Fill.B),
                    YAxisKey = key,
                    Layer = AnnotationLayer.BelowSeries,
                    MinimumX = ma.MinimumX,
                    MaximumX = ma.MaximumX,
                    ToolTip = ma.ToolTip
                };
                // Only the placeholder carries the text, which is read from application resources.
                if(empty) rectangle.Text = (string)Application.Current.Resources["NoMarksInfo"];
                pm.Annotations.Add(rectangle);
            }
        }

        #region NotifyPropertyChanged

        /// <summary>
        /// Implements <see cref="System.ComponentModel.INotifyPropertyChanged"/>
        /// interface and propagates Name event.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Supresses notify property changed event
        /// </summary>
        protected bool IsNotifyPropertyChangedSupress = false;


        /// <summary>
        /// Raises the property changed event for the specified property
        /// unless notifications are suppressed.
        /// </summary>
        /// <param name="propertyName">Property name</param>
        protected void NotifyPropertyChanged(string propertyName)
        {
            // While suppressed, neither the OnPropertyChanged hook nor the subscribers are called.
            if(IsNotifyPropertyChangedSupress) return;

            var e = new PropertyChangedEventArgs(propertyName);

            // The virtual hook runs before the external subscribers.
            this.OnPropertyChanged(e);

            // Copying the handler to a local keeps an unsubscribe between the null check and the
            // call from causing a null invocation.
            var handler = this.PropertyChanged;
            if(handler == null) return;
            handler(this, e);
        }

        /// <summary>
        /// Virtual method, which is called when most property of model were changed.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        { }

        /// <summary>
        /// Supresses and proceeds notify property changed event
        /// </summary>
        /// <param name="supress">Supress event or not</param>
        protected virtual void SetSupressNotifyPropertyChangedEvent(bool supress)
        {
            bool oldSupressValue = this.IsNotifyPropertyChangedSupress;
            this.IsNotifyPropertyChangedSupress = supress;
            // Only the change from suppressed to not suppressed raises an event, and a null
            // property name tells WPF bindings that every property may have changed.
            if(oldSupressValue && !supress)
            {
                this.NotifyPropertyChanged(null);
            }
        }
        #endregion
    }
}
