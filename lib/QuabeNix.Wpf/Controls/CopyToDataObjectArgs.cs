using System;
using System.Windows;

namespace QuabeNix.Controls
{
	/// <summary>Asks the handler to put the selected items into the data being copied or dragged.</summary>
	public class CopyToDataObjectArgs : EventArgs
	{
		/// <summary>Asks to fill the data.</summary>
		public CopyToDataObjectArgs([NotNull] DataObject dataObject)
		{
			DataObject = dataObject;
		}

		/// <summary>The data to fill.</summary>
		[NotNull]
		public DataObject DataObject { get; }
	}
}
