/*
 * Attribute that attaches string values to any target; AllowMultiple lets one target carry
 * several, told apart by the Order given at construction, which defaults to 0.
 */
using System;
using System.Linq;

namespace ZaltaNor.Attributes {
	[AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
	public class StringValue : Attribute {

		#region "Private instance variables"

		private readonly string _value;
		private readonly int _order;

		#endregion

		#region "Constructor"

		public StringValue(string value, int order = 0) {
			_value = value;
			_order = order;
		}

		#endregion

		#region "Public properties"

		public string Value {
			get { return _value; }
		}

		public int Order {
			get { return _order; }
		}

		#endregion

	}
}
