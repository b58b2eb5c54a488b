/*
 * Carries one read-only flag; ComputationSymptom fills it with its new IsAdded value.
 */
using System;

namespace ZaltaNor.Controls {
	public class AddedEventArgs : EventArgs {

		public bool IsAdded { get; private set; }

		public AddedEventArgs(bool isAdded) {
			IsAdded = isAdded;
		}
	}
}
