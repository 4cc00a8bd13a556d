using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;

namespace QuabeNix.Icons
{
	/// <summary>The stock icons of Windows (warning, error, shield ...), read from the shell.</summary>
	public static class StockIcons
	{
		const uint SHGSI_ICON = 0x100;

		static readonly (string Name, uint Id)[] _icons =
		{
			("Folder", 3), ("Server", 15), ("Help", 23), ("Lock", 47), ("Shield", 77), ("Warning", 78), ("Info", 79), ("Error", 80)
		};

		/// <summary>Every stock icon, by its resource key ("StockIcon-" and its name).</summary>
		[NotNull]
		public static IEnumerable<KeyValuePair<string, Icon>> AllIcons
		{
			get
			{
				foreach (var (name, id) in _icons)
				{
					var info = new StockIconInfo { Size = (uint)Marshal.SizeOf<StockIconInfo>() };
					if (SHGetStockIconInfo(id, SHGSI_ICON, ref info) != 0)
					{
						continue;
					}
					try
					{
						using (var shared = Icon.FromHandle(info.Handle))
						{
							yield return new KeyValuePair<string, Icon>("StockIcon-" + name, (Icon)shared.Clone());
						}
					}
					finally
					{
						DestroyIcon(info.Handle);
					}
				}
			}
		}

		[DllImport("shell32.dll", CharSet = CharSet.Unicode)]
		static extern int SHGetStockIconInfo(uint id, uint flags, ref StockIconInfo info);

		[DllImport("user32.dll")]
		static extern bool DestroyIcon(IntPtr handle);

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		struct StockIconInfo
		{
			public uint Size;
			public IntPtr Handle;
			public int SystemIconIndex;
			public int IconIndex;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
			public string Path;
		}
	}
}
