/*
 * A user control whose code only loads its markup.
 */
using System.Windows.Controls;

namespace ZaltaNor.Controls {
	public partial class CloseButton : UserControl {
		public CloseButton() {
			InitializeComponent();
		}
	}
}
