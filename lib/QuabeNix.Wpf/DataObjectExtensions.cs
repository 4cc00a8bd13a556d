using System.Windows;

namespace QuabeNix
{
	/// <summary>Reads files, text and objects from dragged or copied data.</summary>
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

		/// <summary>Tells whether the data holds an object of the type in the format.</summary>
		public static bool HasObject<T>([NotNull] this IDataObject data, [NotNull] string format)
		{
			return data.GetDataPresent(format) && data.GetData(format) is T;
		}

		/// <summary>The object of the type in the format, or its default.</summary>
		[CanBeNull]
		public static T GetObject<T>([NotNull] this IDataObject data, [NotNull] string format)
		{
			return data.GetData(format) is T value ? value : default;
		}
	}
}
