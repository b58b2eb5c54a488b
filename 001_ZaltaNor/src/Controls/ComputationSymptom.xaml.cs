/*
 * A card that defines one symptom: the user picks a computation method, a range and a signal from
 * three combo boxes, then clicks to confirm or un-confirm it. Init fills the method and range
 * lists from enum values, and the Signals property fills the signal list; each list preselects its
 * first item. A click toggles IsAdded, whose change callback raises Added for the parent, and then
 * locks or unlocks the boxes and swaps the card's styling.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ZaltaNor.Enumerations;
using ZaltaNor.Helpers;

namespace ZaltaNor.Controls {
	public partial class ComputationSymptom : UserControl {
		/// <summary>
		/// Each change to a non-null array appends its labels to SignalComboBox; items that are
		/// already there are not cleared.
		/// </summary>
		public static readonly DependencyProperty SignalsProperty = DependencyProperty.Register("Signals",
			typeof (string[]), typeof (ComputationSymptom),
			new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, SignalsChanged));


		/// <summary>
		/// WPF calls IsAddedChange only when the value really changes, so Added fires once per
		/// toggle.
		/// </summary>
		public static readonly DependencyProperty IsAddedProperty = DependencyProperty.Register("IsAdded",
			typeof (bool), typeof (ComputationSymptom),
			new UIPropertyMetadata(false, IsAddedChange));


		#region Events

		public event EventHandler<AddedEventArgs> Added;

		protected virtual void RaiseAdded(AddedEventArgs  e) {
			// Copying the delegate first means a handler removed on another thread cannot turn the
			// call into a null invocation.
			EventHandler<AddedEventArgs> added = Added;
			if (added != null) added(this, e);
		}

		#endregion

		public ComputationSymptom() {
			InitializeComponent();
			Init();
		}

		private void Init() {
			// Only the first item added to each list gets IsSelected, so each box starts with a
			// choice.
			var isSelected = true;
			// Add computation methods
			foreach (var value in EnumUtil.GetValues<ComputationalMethod>()) {
				// The display text is the string value fetched with index 0, and the tooltip is
				// the one fetched with index 1.
				var item = new ComboBoxItem {
					Content = StringEnum.GetStringValue(value, 0),
					ToolTip = StringEnum.GetStringValue(value, 1),
					IsSelected = isSelected
				};
				isSelected = false;
				MethodComboBox.Items.Add(item);
			}
			// Add ranges
			isSelected = true;
			foreach (var value in EnumUtil.GetValues<SymptomRange>()) {
				var item = new ComboBoxItem {
					Content = StringEnum.GetStringValue(value, 0),
					IsSelected = isSelected
				};
				isSelected = false;
				RangeComboBox.Items.Add(item);
			}
		}

		public string[] Signals {
			get { return (string[]) GetValue(SignalsProperty); }
			set { SetValue(SignalsProperty, value); }
		}

		private static void SignalsChanged(DependencyObject dpo, DependencyPropertyChangedEventArgs e) {
			var cs = (ComputationSymptom) dpo;
			if (cs.Signals == null) return;
			var isSelected = true;
			foreach (var signal in cs.Signals) {
				cs.SignalComboBox.Items.Add(new ComboBoxItem {
					Content = signal,
					IsSelected = isSelected
				});
				isSelected = false;
			}
		}

		public bool IsAdded {
			get { return (bool) GetValue(IsAddedProperty); }
			set { SetValue(IsAddedProperty, value); } 
		}

		private static void IsAddedChange(DependencyObject dpo, DependencyPropertyChangedEventArgs e) {
			var cs = (ComputationSymptom) dpo;
			cs.OnIsAddedChange(e);
		}

		private void OnIsAddedChange(DependencyPropertyChangedEventArgs e) {
			RaiseAdded(new AddedEventArgs((bool)e.NewValue));
		}

		private void MethodComboBox_OnSelectionChanged(object sender, SelectionChangedEventArgs e) {
			var control = sender as ComboBox;
			if (control == null || RangeComboBox == null) return;
			var method = ((ComboBoxItem) control.SelectedItem).Content;
			// Compares the shown text, so these cases match only if the methods' index-0 strings
			// are exactly these names; any other text leaves visibility as it is.
			switch (method.ToString()) {
				case "FFT":
				case "PSDA":
				case "PSDR":
					RangeComboBox.Visibility = Visibility.Visible;
					break;
				case "KURT":
				case "MAX":
				case "MEAN":
				case "MIN":
				case "SKEW":
				case "STD":
					RangeComboBox.Visibility = Visibility.Collapsed;
					break;
				default:
					break;
			}
		}

		private void AddRemoveButton_OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
			// SetValue runs IsAddedChange at once, so Added handlers run before the styling below;
			// for the selector, that can mean this card is already off the panel.
			IsAdded = !IsAdded;
			if (IsAdded) {
				RemoveButton.Visibility = Visibility.Visible;
				AddButton.Visibility = Visibility.Collapsed;
				MethodComboBox.IsEnabled = false;
				RangeComboBox.IsEnabled = false;
				SignalComboBox.IsEnabled = false;

				// The confirmed look takes its brushes and title from application resources by
				// key.
				Border.BorderBrush = (Brush)Application.Current.Resources["AccentColorBrush"];
				Border.Background = (Brush)Application.Current.Resources["AccentColorBrush2"];
				TextBlock.Text = (string)Application.Current.Resources["SymptomTitle"];
				TextBlock.Foreground = new SolidColorBrush(Colors.White);
				
			} else {
				RemoveButton.Visibility = Visibility.Collapsed;
				AddButton.Visibility = Visibility.Visible;
				MethodComboBox.IsEnabled = true;
				RangeComboBox.IsEnabled = true;
				SignalComboBox.IsEnabled = true;

				Border.BorderBrush = new SolidColorBrush(Colors.LightGray);
				Border.Background = new SolidColorBrush(Colors.Transparent);
				TextBlock.Text = (string)Application.Current.Resources["AddSymptomTitle"];
				TextBlock.Foreground = new SolidColorBrush(Colors.Gray);
			}
		}
	}
}
