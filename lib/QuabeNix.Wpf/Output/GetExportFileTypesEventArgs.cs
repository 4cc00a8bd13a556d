using System;
using System.Collections.Generic;
using System.Windows;
using QuabeNix.Controls;

namespace QuabeNix.Output
{
	/// <summary>Asks an exportable element which types of file it can be exported to; handled means no others are offered.</summary>
	public sealed class GetExportFileTypesEventArgs : RoutedEventArgs
	{
		internal GetExportFileTypesEventArgs()
			: base(OutputManager.GetExportFileTypesEvent)
		{
		}

		/// <summary>The types of file offered; handlers add theirs.</summary>
		[NotNull]
		public IList<DialogFileType> FileTypes { get; } = new List<DialogFileType>();

		/// <inheritdoc />
		protected override void InvokeEventHandler(Delegate genericHandler, object genericTarget)
		{
			((EventHandler<GetExportFileTypesEventArgs>)genericHandler)(genericTarget, this);
		}
	}
}
