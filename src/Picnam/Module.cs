using System;
using System.Windows.Forms;

namespace Picnam {
	/// <summary>
	/// The list's sort state, shared by the column header clicks, and small helpers.
	/// </summary>
	internal class Module {
		// -1: no column sorted yet, so the first click on any header sorts it ascending.
		public static int iColumn = -1;
		public static SortOrder Sorting = SortOrder.Ascending;

		public static void Sleep(int milliseconds) {
			System.Threading.Thread.Sleep(milliseconds);
		}
	}
}
