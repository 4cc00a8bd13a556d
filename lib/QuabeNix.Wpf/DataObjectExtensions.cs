using System.Windows;

namespace QuabeNix
{
	/// <summary>Reads files and text from dragged or copied data.</summary>
	public static class DataObjectExtensions
	{
		/// <summary>Tells whether the data holds dropped files.</summary>
		public static bool HasFileDrop([NotNull] this IDataObject data)
		{
			return data.GetDataPresent(DataFormats.FileDrop);
		}

		/// <summary>The paths of the dropped files, or none.</summary>
		[NotNull]
		public static string[] GetFileDrop([NotNull] this IDataObject data)
		{
			return data.GetData(DataFormats.FileDrop) as string[] ?? new string[0];
		}

		/// <summary>Tells whether the data holds text.</summary>
		public static bool HasText([NotNull] this IDataObject data)
		{
			return data.GetDataPresent(DataFormats.UnicodeText) || data.GetDataPresent(DataFormats.Text);
		}

		/// <summary>The text of the data, or null.</summary>
		[CanBeNull]
		public static string GetText([NotNull] this IDataObject data)
		{
			return data.GetData(DataFormats.UnicodeText) as string ?? data.GetData(DataFormats.Text) as string;
		}
	}
}
