/*
 * A WPF control where the user picks or types a markup label, and a button click sends the
 * matching colored ComboBoxItem to a Polysomnogram through SetMarkupComboboxMark. The item list
 * lives in a two-way dependency property and starts with five sleep-stage labels. Typed text that
 * matches no label becomes a new, color-indexed entry. SetPolysomnogram has to be called before
 * the button is clicked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using ZaltaNor.Helpers;

namespace ZaltaNor.Controls
{
    /// <summary>
    /// Interaction logic for MarkupCombobox.xaml
    /// </summary>
    public partial class MarkupCombobox : UserControl
    {
        public static readonly DependencyProperty ComboBoxItemsProperty =
            DependencyProperty.Register(
                "ComboBoxItems",  // Property name
                typeof (ComboBoxItem[]), // Property type
                typeof (MarkupCombobox), // Property's class
                new FrameworkPropertyMetadata(null,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    ComboBoxItemsChangedCallback));


        public ComboBoxItem[] ComboBoxItems
        {
            get { return (ComboBoxItem[]) GetValue(ComboBoxItemsProperty); }
            set { SetValue(ComboBoxItemsProperty, value); }
        }

        /// <summary>
        /// Setting the property to null restores the five default items. The reseed sets a non-null
        /// array, so the callback then does nothing further.
        /// </summary>
        private static void ComboBoxItemsChangedCallback(DependencyObject dpo,
            DependencyPropertyChangedEventArgs e)
        {
            var c = (MarkupCombobox) dpo;
            if (c.ComboBoxItems == null)
                c.InitComboBox();

        }


        private Polysomnogram _polysomnogram;

        public MarkupCombobox()
        {
            InitializeComponent();
            InitComboBox();
        }

        private void InitComboBox()
        {
            ComboBoxItems = new[]
            {
                new ComboBoxItem {Content = "NREM 1", Foreground = ColorHelper.GetSolidColorBrushByIndex(0)},
                new ComboBoxItem {Content = "NREM 2", Foreground = ColorHelper.GetSolidColorBrushByIndex(1)},
                new ComboBoxItem {Content = "NREM 3", Foreground = ColorHelper.GetSolidColorBrushByIndex(2)},
                new ComboBoxItem {Content = "NREM 4", Foreground = ColorHelper.GetSolidColorBrushByIndex(3)},
                new ComboBoxItem {Content = "REM", Foreground = ColorHelper.GetSolidColorBrushByIndex(4)}
            };

            // Clearing the text makes a button click a no-op until the user selects or types
            // something.
            ComboBox.Text = null;
        }

        private void FlatMarkupButton_OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (string.IsNullOrEmpty(ComboBox.Text))
                return;

            ComboBoxItem comboBoxItem;
            // Matching is exact string equality against the typed text, so "rem" would become a
            // new item beside "REM".
            if (!ComboBoxItems.Any(x => x.Content.Equals(ComboBox.Text)))
            {
                // The count before adding becomes the color index, so the first custom label after
                // the five defaults gets color 5.
                var index = ComboBoxItems.Length;
                comboBoxItem = new ComboBoxItem
                {
                    Content = ComboBox.Text,
                    Foreground = ColorHelper.GetSolidColorBrushByIndex(index)
                };

                var itemsList = new List<ComboBoxItem>(ComboBoxItems);
                itemsList.Add(comboBoxItem);
                // Items are re-sorted alphabetically, so list position no longer follows color
                // index.
                itemsList = new List<ComboBoxItem>(itemsList.OrderBy(x => x.Content.ToString()));
                ComboBoxItems = itemsList.ToArray();

                // Once the item with index 15 is added (16 items in all), typing is turned off and
                // only existing labels can be chosen.
                if (index == 15)
                    ComboBox.IsEditable = false;
            }
            else
            {
                comboBoxItem = ComboBoxItems.First(x => x.Content.Equals(ComboBox.Text));
            }

            _polysomnogram.SetMarkupComboboxMark(comboBoxItem);
            ComboBox.Text = null;
        }

        public void SetPolysomnogram(Polysomnogram polysomnogram)
        {
            _polysomnogram = polysomnogram;
        }
    }
}
