/*
 * Button-like user control whose Text dependency property has a default of null and binds two-way
 * by default.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZaltaNor.Controls
{
    /// <summary>
    /// Логика взаимодействия для FlatButton.xaml
    /// </summary>
    public partial class FlatButton : UserControl
    {
        /// <summary>
        /// Registered under the name "Text", so the wrapper property below and XAML bindings use
        /// the same stored value.
        /// </summary>
        public static readonly DependencyProperty TextProperty =
           DependencyProperty.Register("Text", typeof (string), typeof (FlatButton),
               new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public FlatButton()
        {
            InitializeComponent();
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }
    }
}
