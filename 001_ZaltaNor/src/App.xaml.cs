using System.Windows;

namespace ZaltaNor
{
    /// <summary>
    /// Starts with MainWindow; App.xaml holds the texts and brushes that the code reads.
    /// </summary>
    public partial class App : Application
    {
    }
}
