using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace QuabeNix.Resources
{
	/// <summary>The framework's standard 32 x 32 icons; their art is missing, so each is a blank placeholder image.</summary>
	public static class StandardIcons
	{
		[NotNull]
		static readonly BitmapSource Blank = ApplicationIcons.CreateBlank(32);

		/// <summary>The icon of a file.</summary>
		[NotNull]
		public static ImageSource File32 => Blank;

		/// <summary>The icon of a heartbeat trigger.</summary>
		[NotNull]
		public static ImageSource Heartbeat32 => Blank;

		/// <summary>The icon of adding a heartbeat trigger.</summary>
		[NotNull]
		public static ImageSource HeartbeatAdd32 => Blank;

		/// <summary>The icon of stopping.</summary>
		[NotNull]
		public static ImageSource Stop32 => Blank;
	}
}
