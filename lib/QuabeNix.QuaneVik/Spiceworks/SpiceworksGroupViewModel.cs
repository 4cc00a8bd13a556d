using System;
using System.Linq;
using QuabeNix.Containers;
using QuabeNix.Spiceworks;

namespace QuabeNix.QuaneVik.Spiceworks
{
	/// <summary>A Spiceworks group as lists show it, ordered by name.</summary>
	public sealed class SpiceworksGroupViewModel : IComparable<SpiceworksGroupViewModel>, IComparable
	{
		/// <summary>Shows the group.</summary>
		public SpiceworksGroupViewModel([NotNull] SpiceworksGroup model)
		{
			Model = model;
		}

		/// <summary>The group.</summary>
		[NotNull]
		public SpiceworksGroup Model { get; }

		/// <summary>The group's name.</summary>
		[NotNull]
		public string FriendlyName => Model.Name;

		/// <summary>The group's id, by which a target list links it.</summary>
		[NotNull]
		public SpiceworksGroupId CollectionId => Model.Id;

		/// <summary>The group's computers as cached now.</summary>
		[NotNull]
		public WatchCollectionView<SpiceworksComputerViewModel> Computers
		{
			get
			{
				var computers = new ViewModelCollection<SpiceworksComputerViewModel>();
				computers.AddItems(new SpiceworksCache().LoadComputers(Model.Id).Select(item => new SpiceworksComputerViewModel(item)));
				return computers.View;
			}
		}

		/// <summary>Compares by name, ignoring case.</summary>
		public int CompareTo([CanBeNull] SpiceworksGroupViewModel other)
		{
			return other == null ? 1 : string.Compare(FriendlyName, other.FriendlyName, StringComparison.CurrentCultureIgnoreCase);
		}

		int IComparable.CompareTo([CanBeNull] object obj)
		{
			return CompareTo(obj as SpiceworksGroupViewModel);
		}

		/// <summary>Returns the name.</summary>
		public override string ToString()
		{
			return FriendlyName;
		}
	}
}
