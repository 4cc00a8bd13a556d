using System;
using System.Windows;

namespace QuabeNix.DevEx
{
	/// <summary>Asks the handlers to put the selected items on the data object that goes to the clipboard.</summary>
	public sealed class CopyToDataObjectArgs : EventArgs
	{
		/// <summary>Creates the arguments for a data object.</summary>
		public CopyToDataObjectArgs([NotNull] DataObject dataObject)
		{
			DataObject = dataObject;
		}

		/// <summary>The data object the handlers fill.</summary>
		[NotNull]
		public DataObject DataObject { get; }
	}
}
