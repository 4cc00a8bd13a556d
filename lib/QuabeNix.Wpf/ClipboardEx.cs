using System.Text.Json;
using System.Windows;

namespace QuabeNix
{
	/// <summary>The clipboard, keeping the program's own data as JSON text under a format name (the data type's full name when none is given).</summary>
	public static class ClipboardEx
	{
		/// <summary>What the clipboard holds.</summary>
		[NotNull]
		public static IDataObject GetDataObject()
		{
			return Clipboard.GetDataObject() ?? new DataObject();
		}

		/// <summary>Puts the data on the clipboard, to stay there after the program ends.</summary>
		public static void SetDataObject([NotNull] IDataObject data)
		{
			Clipboard.SetDataObject(data, true);
		}

		/// <summary>Puts the value on the clipboard as JSON text under the format.</summary>
		public static void SetData([NotNull] string format, [CanBeNull] object value)
		{
			SetDataObject(new DataObject(format, JsonSerializer.Serialize(value)));
		}

		/// <summary>Tells whether the clipboard holds data of the format.</summary>
		public static bool HasData([NotNull] string format)
		{
			return Clipboard.ContainsData(format);
		}

		/// <summary>Tells whether the clipboard holds data of the format that reads as a <typeparamref name="T"/>.</summary>
		public static bool HasData<T>([NotNull] string format)
		{
			return Clipboard.GetData(format) is string;
		}

		/// <summary>Tells whether the clipboard holds a <typeparamref name="T"/>, kept under its type's full name.</summary>
		public static bool HasData<T>()
		{
			return HasData<T>(FormatOf<T>());
		}

		/// <summary>The data of the format, or null.</summary>
		[CanBeNull]
		public static object GetData([NotNull] string format)
		{
			return Clipboard.GetData(format);
		}

		/// <summary>Reads the JSON text of the format as a <typeparamref name="T"/>, or its default when there is none.</summary>
		[CanBeNull]
		public static T GetData<T>([NotNull] string format)
		{
			return GetData(format) is string json ? JsonSerializer.Deserialize<T>(json) : default;
		}

		/// <summary>Reads the <typeparamref name="T"/> kept under its type's full name, or its default when there is none.</summary>
		[CanBeNull]
		public static T GetData<T>()
		{
			return GetData<T>(FormatOf<T>());
		}

		[NotNull]
		static string FormatOf<T>()
		{
			return Assert.NotNull(typeof(T).FullName);
		}
	}
}
