using System;
using System.Collections;

namespace QuabeNix.Net
{
	/// <summary>Asks the mail settings' lists to select the definitions (e.g. the notification a deployment sends).</summary>
	public sealed class SelectDefinitionsEventArgs : EventArgs
	{
		/// <summary>Holds the definitions to select.</summary>
		public SelectDefinitionsEventArgs([NotNull] IEnumerable selectItems)
		{
			SelectItems = selectItems;
		}

		/// <summary>The definitions to select.</summary>
		[NotNull]
		public IEnumerable SelectItems { get; }
	}
}
