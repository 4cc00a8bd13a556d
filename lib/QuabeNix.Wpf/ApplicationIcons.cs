using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace QuabeNix
{
	/// <summary>The icons of the program's items and commands (16 x 16); their art is missing, so each is a blank placeholder image.</summary>
	public static class ApplicationIcons
	{
		[NotNull]
		static readonly BitmapSource Blank = CreateBlank(16);

		/// <summary>The icon of: Active Directory.</summary>
		[NotNull]
		public static ImageSource ActiveDirectory => Blank;

		/// <summary>The icon of: attach package.</summary>
		[NotNull]
		public static ImageSource AttachPackage => Blank;

		/// <summary>The icon of: attach schedule.</summary>
		[NotNull]
		public static ImageSource AttachSchedule => Blank;

		/// <summary>The icon of: auto deploy.</summary>
		[NotNull]
		public static ImageSource AutoDeploy => Blank;

		/// <summary>The icon of: command step.</summary>
		[NotNull]
		public static ImageSource CommandStep => Blank;

		/// <summary>The icon of: deployment.</summary>
		[NotNull]
		public static ImageSource Deployment => Blank;

		/// <summary>The icon of: deployment add.</summary>
		[NotNull]
		public static ImageSource DeploymentAdd => Blank;

		/// <summary>The icon of: deployment start.</summary>
		[NotNull]
		public static ImageSource DeploymentStart => Blank;

		/// <summary>The icon of: detach schedule.</summary>
		[NotNull]
		public static ImageSource DetachSchedule => Blank;

		/// <summary>The icon of: file copy step.</summary>
		[NotNull]
		public static ImageSource FileCopyStep => Blank;

		/// <summary>The icon of: folder new.</summary>
		[NotNull]
		public static ImageSource FolderNew => Blank;

		/// <summary>The icon of: install step.</summary>
		[NotNull]
		public static ImageSource InstallStep => Blank;

		/// <summary>The icon of: library.</summary>
		[NotNull]
		public static ImageSource Library => Blank;

		/// <summary>The icon of: library update.</summary>
		[NotNull]
		public static ImageSource LibraryUpdate => Blank;

		/// <summary>The icon of: logoff step.</summary>
		[NotNull]
		public static ImageSource LogoffStep => Blank;

		/// <summary>The icon of: message step.</summary>
		[NotNull]
		public static ImageSource MessageStep => Blank;

		/// <summary>The icon of: nested package.</summary>
		[NotNull]
		public static ImageSource NestedPackage => Blank;

		/// <summary>The icon of: package.</summary>
		[NotNull]
		public static ImageSource Package => Blank;

		/// <summary>The icon of: package new.</summary>
		[NotNull]
		public static ImageSource PackageNew => Blank;

		/// <summary>The icon of: reboot step.</summary>
		[NotNull]
		public static ImageSource RebootStep => Blank;

		/// <summary>The icon of: retry failed.</summary>
		[NotNull]
		public static ImageSource RetryFailed => Blank;

		/// <summary>The icon of: schedule.</summary>
		[NotNull]
		public static ImageSource Schedule => Blank;

		/// <summary>The icon of: schedule add.</summary>
		[NotNull]
		public static ImageSource ScheduleAdd => Blank;

		/// <summary>The icon of: shared package.</summary>
		[NotNull]
		public static ImageSource SharedPackage => Blank;

		/// <summary>The icon of: sleep step.</summary>
		[NotNull]
		public static ImageSource SleepStep => Blank;

		/// <summary>The icon of: Spiceworks.</summary>
		[NotNull]
		public static ImageSource Spiceworks => Blank;

		/// <summary>The icon of: step.</summary>
		[NotNull]
		public static ImageSource Step => Blank;

		/// <summary>The icon of: target list.</summary>
		[NotNull]
		public static ImageSource TargetList => Blank;

		/// <summary>The icon of: target list new.</summary>
		[NotNull]
		public static ImageSource TargetListNew => Blank;

		/// <summary>The icon of: ZALVOTOInventory.</summary>
		[NotNull]
		public static ImageSource ZALVOTOInventory => Blank;

		/// <summary>Makes a frozen transparent square image of the size, the placeholder of missing art.</summary>
		[NotNull]
		internal static BitmapSource CreateBlank(int size)
		{
			var image = BitmapSource.Create(size, size, 96, 96, PixelFormats.Bgra32, null, new byte[size * size * 4], size * 4);
			image.Freeze();
			return image;
		}
	}
}
