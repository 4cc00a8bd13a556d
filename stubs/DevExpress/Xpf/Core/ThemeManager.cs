// Stand-in for DevExpress WPF controls: the theme setting; the stand-in controls draw with WPF's own look.
namespace DevExpress.Xpf.Core
{
	/// <summary>Holds the application's theme name.</summary>
	public static class ThemeManager
	{
		/// <summary>The theme the application asked for (the stand-in controls keep WPF's own look).</summary>
		public static string ApplicationThemeName { get; set; }
	}
}
