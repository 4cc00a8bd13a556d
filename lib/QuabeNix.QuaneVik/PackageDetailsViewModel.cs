using System;
using QuabeNix.MainTree;
using QuabeNix.QuaneVik.Packages;

namespace QuabeNix.QuaneVik
{
	/// <summary>A package as lists of chosen packages show it (e.g. those a schedule deploys), whatever the kind of package.</summary>
	public abstract class PackageDetailsViewModel : NotifyObject
	{
		/// <summary>Identifies <see cref="Name"/>.</summary>
		[NotNull]
		public static readonly ReadOnlyNotifyProperty<PackageDetailsViewModel, string> NameProperty = new ReadOnlyNotifyProperty<PackageDetailsViewModel, string>("Name");

		/// <summary>Orders packages by path, ignoring case.</summary>
		[NotNull]
		public static readonly Comparison<PackageDetailsViewModel> PathComparison = (left, right) => string.Compare(left.Path, right.Path, StringComparison.CurrentCultureIgnoreCase);

		/// <summary>The package's name.</summary>
		[NotNull]
		public abstract string Name { get; }

		/// <summary>The package's folders and name, separated by backslashes.</summary>
		[NotNull]
		public abstract string Path { get; }

		/// <summary>The package's node in the tree, or null when it has none.</summary>
		[CanBeNull]
		public abstract MainTreeNode Node { get; }

		/// <summary>Asks the console to choose packages, by publishing what it subscribes to.</summary>
		public static class CommandHandlers
		{
			[NotNull]
			static readonly NotifyPublisher<PromptForPackageDetailsEventArgs> _onPromptForPackages = new NotifyPublisher<PromptForPackageDetailsEventArgs>();

			/// <summary>Published to have the user choose packages; the handler fills the selection and what was taken out, or leaves them when the user cancels.</summary>
			[NotNull]
			public static NotifySubscriber<PromptForPackageDetailsEventArgs> OnPromptForPackages => _onPromptForPackages.Subscriber;

			/// <summary>Has the user choose packages, starting from those chosen so far.</summary>
			public static void PromptForPackages([NotNull] PromptForPackageDetailsEventArgs e)
			{
				_onPromptForPackages.Publish(e);
			}
		}
	}
}
