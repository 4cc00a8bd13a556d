using System;
using System.Windows;
using QuabeNix.Controls;

namespace QuabeNix.Output
{
	/// <summary>Tells an exportable element to write itself to a file of a type it offered.</summary>
	public sealed class ExportFileEventArgs : RoutedEventArgs
	{
		internal ExportFileEventArgs([NotNull] DialogFileType fileType, [NotNull] string fileName)
			: base(OutputManager.ExportFileEvent)
		{
			FileType = fileType;
			FileName = fileName;
		}

		/// <summary>The type of file chosen.</summary>
		[NotNull]
		public DialogFileType FileType { get; }

		/// <summary>The path of the file to write.</summary>
		[NotNull]
		public string FileName { get; }

		/// <inheritdoc />
		protected override void InvokeEventHandler(Delegate genericHandler, object genericTarget)
		{
			((EventHandler<ExportFileEventArgs>)genericHandler)(genericTarget, this);
		}
	}
}
