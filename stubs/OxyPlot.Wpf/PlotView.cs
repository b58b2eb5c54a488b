// Stand-in for the OxyPlot.Wpf renderer (the OxyPlot.Wpf 2.2 package), which no registry here serves.
// It only lets the application's XAML build and run: it holds the Model and draws nothing.
// On Windows the real OxyPlot.Wpf 2.2 package takes its place.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://oxyplot.org/wpf", "OxyPlot.Wpf")]

namespace OxyPlot.Wpf
{
    /// <summary>
    /// Stand-in for the WPF plot control: a Control with a Model dependency property.
    /// </summary>
    public class PlotView : Control
    {
        public static readonly DependencyProperty ModelProperty =
            DependencyProperty.Register("Model", typeof(PlotModel), typeof(PlotView));

        public PlotModel Model
        {
            get { return (PlotModel)GetValue(ModelProperty); }
            set { SetValue(ModelProperty, value); }
        }
    }
}
