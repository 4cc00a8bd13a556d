// Stand-in for DevExpress WPF controls: the data of BaseEdit.Validate.
using System;

namespace DevExpress.Xpf.Editors
{
	/// <summary>The data of <see cref="BaseEdit.Validate"/>: the value to check and the verdict.</summary>
	public class ValidationEventArgs : EventArgs
	{
		/// <summary>Creates the data for a value, valid until a handler says otherwise.</summary>
		public ValidationEventArgs(object value)
		{
			Value = value;
			IsValid = true;
		}

		/// <summary>The value entered.</summary>
		public object Value { get; }

		/// <summary>Whether the value may become the editor's value.</summary>
		public bool IsValid { get; set; }

		/// <summary>The error shown on the editor when the value is not valid.</summary>
		public object ErrorContent { get; set; }

		/// <summary>Set to stop the remaining Validate handlers.</summary>
		public bool Handled { get; set; }

		/// <summary>Marks the value invalid with the given error.</summary>
		public void SetError(string errorContent)
		{
			IsValid = false;
			ErrorContent = errorContent;
		}
	}
}
