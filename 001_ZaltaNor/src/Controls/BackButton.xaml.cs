using System.Windows;
using System.Windows.Controls;

namespace ZaltaNor.Controls
{
    /// <summary>
    /// Логика взаимодействия для BackButton.xaml
    /// </summary>
    public partial class BackButton : UserControl
    {
        /// <summary>
        /// Visuals come from BackButton.xaml; the constructor only loads them.
        /// </summary>
        public BackButton()
        {
            InitializeComponent();
        }
    }
}
