using QuabeNix.Data;

namespace QuabeNix.QuaneVik.Library
{
	/// <summary>The note the library server gives with its catalog (e.g. news of the library), with the link to read more; kept in the database.</summary>
	public sealed class PackageLibraryNotificationViewModel : NotifyObject
	{
		const string TextSetting = "Package Library Notification";

		const string LinkSetting = "Package Library Notification Link";

		PackageLibraryNotificationViewModel()
		{
		}

		/// <summary>The library's note.</summary>
		[NotNull]
		public static PackageLibraryNotificationViewModel Current { get; } = new PackageLibraryNotificationViewModel();

		/// <summary>The note; empty when the server gave none.</summary>
		[NotNull]
		public string Text { get; private set; } = string.Empty;

		/// <summary>Where to read more about the note; empty for nowhere.</summary>
		[NotNull]
		public string Link { get; private set; } = string.Empty;

		/// <summary>Whether there is a note to show.</summary>
		public bool HasText => Text.IsNotEmpty();

		/// <summary>Saves the note and its link that came with a catalog.</summary>
		internal void Save([CanBeNull] string text, [CanBeNull] string link)
		{
			DatabaseManager.WriteSetting(TextSetting, text);
			DatabaseManager.WriteSetting(LinkSetting, link);
			Read();
		}

		[ViewModelEventInitializer]
		static void ViewModelEventInitializer()
		{
			AppViewModel.Current.Loading.Subscribe(Current.Read);
		}

		void Read()
		{
			Text = DatabaseManager.ReadSetting(TextSetting, null).AsString();
			Link = DatabaseManager.ReadSetting(LinkSetting, null).AsString();
			NotifyAllPropertiesChanged();
		}
	}
}
