// Stand-in for DevExpress WPF controls: the data of BaseEdit.CustomDisplayText.
using System;

namespace DevExpress.Xpf.Editors
{
	/// <summary>The data of <see cref="BaseEdit.CustomDisplayText"/>.</summary>
	public class CustomDisplayTextEventArgs : EventArgs
	{
		/// <summary>Creates the data for a value and its default text.</summary>
		public CustomDisplayTextEventArgs(object editValue, string displayText)
		{
			EditValue = editValue;
			DisplayText = displayText;
		}

		/// <summary>The value shown.</summary>
		public object EditValue { get; }

		/// <summary>The text shown for the value.</summary>
		public string DisplayText { get; set; }

		/// <summary>Set so that <see cref="DisplayText"/> is used.</summary>
		public bool Handled { get; set; }
	}
}
