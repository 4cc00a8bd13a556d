using System;
using System.Xml.Linq;
using QuabeNix.Data;

namespace QuabeNix.QuaneVik.Targets
{
	/// <summary>The view model of a target in a list of targets, ordered by name.</summary>
	public abstract class TargetViewModel : NotifyObject, IExportable, IComparable<TargetViewModel>, IComparable
	{
		/// <summary>Shows the target.</summary>
		protected TargetViewModel([NotNull] Target model)
		{
			Model = model;
		}

		/// <summary>The target.</summary>
		[NotNull]
		public Target Model { get; }

		/// <summary>The name shown for the target.</summary>
		[NotNull]
		public abstract string Name { get; }

		/// <summary>Creates the view model of the target's type.</summary>
		[NotNull]
		public static TargetViewModel Create([NotNull] Target target)
		{
			switch (target)
			{
				case TargetComputer computer:
					return new TargetComputerViewModel(computer);
				case TargetTargetList targetList:
					return new TargetTargetListViewModel(targetList);
				case TargetSpiceworksGroup spiceworksGroup:
					return new TargetSpiceworksGroupViewModel(spiceworksGroup);
				case TargetZALVOTOInventoryCollection collection:
					return new TargetZALVOTOInventoryCollectionViewModel(collection);
				case TargetActiveDirectory container:
					return new TargetActiveDirectoryViewModel(container);
				default:
					throw new ArgumentException("Unknown target type " + target.GetType().Name, nameof(target));
			}
		}

		/// <summary>Writes the target.</summary>
		public XElement ToXml()
		{
			return new XElement("Target", Model.ToTransfer().ToJson());
		}

		/// <summary>Compares by name, ignoring case.</summary>
		public int CompareTo([CanBeNull] TargetViewModel other)
		{
			return other == null ? 1 : string.Compare(Name, other.Name, StringComparison.CurrentCultureIgnoreCase);
		}

		int IComparable.CompareTo([CanBeNull] object obj)
		{
			return CompareTo(obj as TargetViewModel);
		}
	}
}
