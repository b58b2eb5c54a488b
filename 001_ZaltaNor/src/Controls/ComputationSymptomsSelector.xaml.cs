/*
 * Hosts a row of ComputationSymptom cards and gathers the confirmed ones as Symptom records. The
 * first blank card appears only once SignalLabels changes. Confirming a card turns its method,
 * range and signal into a Symptom and adds a new blank card, while un-confirming removes that card
 * and its Symptom. IsEmpty reports through PropertyChanged whether any Symptom is held, and the
 * compute button publishes them as Symptoms.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ZaltaNor.Enumerations;
using ZaltaNor.Helpers;
using ZaltaNor.Models;

namespace ZaltaNor.Controls {
	public partial class ComputationSymptomsSelector : UserControl, INotifyPropertyChanged {
		/// <summary>
		/// Symptom i belongs to panel child i; the panel holds these confirmed cards followed by at
		/// most one blank card, which has no entry.
		/// </summary>
		private List<Symptom> _symptoms;

		public static readonly DependencyProperty SignalLabelsProperty = DependencyProperty.Register("SignalLabels",
			typeof (string[]), typeof (ComputationSymptomsSelector),
			new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
				SignalLabelsChanged));
		public static readonly DependencyProperty SymptomsProperty = DependencyProperty.Register("Symptoms",
			typeof (Symptom[]), typeof (ComputationSymptomsSelector),
			new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

		private bool _isEmpty;
		public static readonly string IsEmptyPropertyName = "IsEmpty";

		public ComputationSymptomsSelector() {
			InitializeComponent();
			Init();
		}

		private void Init() {
			_symptoms = new List<Symptom>();
			IsEmpty = true;
		}

		private void AddComputationSymptom() {
			// The new card receives the current labels through its Signals property, which fills
			// its signal list.
			var cs = new ComputationSymptom {Signals = SignalLabels};
			cs.Added += ComputationSymptomOnAdded;
			ComputationSymptomsWrapPanel.Children.Add(cs);
		}

		private void ComputationSymptomOnAdded(object sender, AddedEventArgs args) {
			var cs = (ComputationSymptom) sender;
			if (cs == null) return;
			if (cs.IsAdded) {
				// Finds the method whose index-0 string equals the method box's shown text; First
				// throws if none matches.
				var method = EnumUtil.GetValues<ComputationalMethod>()
										.First(x => StringEnum.GetStringValue(x, 0).Equals(cs.MethodComboBox.Text));
				var range = GetSymptomRange(method, cs);
				_symptoms.Add(new Symptom {
					Signal = cs.SignalComboBox.Text,
					ComputationalMethod = method,
					SymptomRange = range
				});
				// Only the trailing blank card can be confirmed, since confirmed cards can only
				// toggle back, so appending keeps the indexes aligned; a new blank card then
				// follows.
				AddComputationSymptom();
			}
			else {
				if (_symptoms.Any()) {
					// The card's panel index is also its Symptom's index, so removing both keeps
					// the two in step.
					var index = ComputationSymptomsWrapPanel.Children.IndexOf(cs);
					ComputationSymptomsWrapPanel.Children.RemoveAt(index);
					_symptoms.RemoveAt(index);
				}
			}
			IsEmpty = _symptoms.Count == 0;
		}

		/// <summary>
		/// Returns a range only for FFT, PSDA and PSDR, the methods whose card shows the range box;
		/// other methods give null whatever that box holds.
		/// </summary>
		private SymptomRange? GetSymptomRange(ComputationalMethod method, ComputationSymptom cs) {
			switch (method) {
				case ComputationalMethod.FFT:
				case ComputationalMethod.PSDA:
				case ComputationalMethod.PSDR:
					return EnumUtil.GetValues<SymptomRange>().First(x => StringEnum.GetStringValue(x, 0).Equals(cs.RangeComboBox.Text));
			}
			return null;
		}

		public string[] SignalLabels {
			get { return (string[]) GetValue(SignalLabelsProperty); }
			set { SetValue(SignalLabelsProperty, value); }
		}

		/// <summary>
		/// Every change replaces the blank card with one that uses the new labels, and confirmed
		/// cards keep their old labels.
		/// </summary>
		private static void SignalLabelsChanged(DependencyObject dpo, DependencyPropertyChangedEventArgs e) {
			var selector = (ComputationSymptomsSelector) dpo;
			var cards = selector.ComputationSymptomsWrapPanel.Children;
			// Example: with 2 confirmed cards and 3 children, the blank third card is dropped and
			// replaced; with no cards yet, 0 > 0 fails and only the first blank card is added.
			if (cards.Count > selector._symptoms.Count) cards.RemoveAt(cards.Count - 1);
			selector.AddComputationSymptom();
		}

		public Symptom[] Symptoms {
			get { return (Symptom[]) GetValue(SymptomsProperty); }
			set { SetValue(SymptomsProperty, value); }
		}

		public bool IsEmpty {
			get { return _isEmpty; }
			set {
				if (value == _isEmpty) return;
				_isEmpty = value;
				NotifyPropertyChanged(IsEmptyPropertyName);
			}
		}

		private void ComputeButton_OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
			// Publishes a copy of the list as it stands at click time; Symptoms binds two-way by
			// default, so the value flows back to its bound source.
			Symptoms = _symptoms.ToArray();
		}

		#region "INotifyPropertyChanged Members

		protected bool IsNotifyPropertyChangedSupress;

		/// <summary>
		/// Event to notify about property changes
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Notify binding of a property value change
		/// </summary>
		/// <param name="propertyName">Name of the property whose value changed</param>
		protected void NotifyPropertyChanged(string propertyName) {
			// While suppressed, neither OnPropertyChanged nor the event runs.
			if (IsNotifyPropertyChangedSupress) return;
			var e = new PropertyChangedEventArgs(propertyName);
			OnPropertyChanged(e);
			var propertyChanged = PropertyChanged;
			if (propertyChanged == null) return;
			propertyChanged(this, e);
		}

		/// <summary>
		/// Override to subscribe to event
		/// </summary>
		/// <param name="e">Event arguments</param>
		protected virtual void OnPropertyChanged(PropertyChangedEventArgs e) {
		}

		/// <summary>
		/// Set whether to suppress the property change notification.  If not suppressing and the property values
		/// have changed between suppressing, then send a notification that all properties with the model have changed.
		/// </summary>
		/// <param name="supress"></param>
		protected virtual void SetSupressNotifyPropertyChangedEvent(bool supress) {
			var prevState = IsNotifyPropertyChangedSupress;
			IsNotifyPropertyChangedSupress = supress;
			// Only leaving suppression sends a notice, and its null name means all properties
			// changed.
			var allPropsChanged = prevState && !supress;
			if (allPropsChanged) {
				NotifyPropertyChanged(null);
			}
		}

		#endregion

	}
}
