using System;
using System.Collections.Generic;

namespace QuabeNix.QuaneVik.Targets
{
	/// <summary>A link to a target list: it stands for the computers of the list as saved; two linking the same list are equal.</summary>
	public sealed class TargetTargetList : Target
	{
		TargetTargetList()
		{
		}

		/// <summary>Links the saved target list.</summary>
		public TargetTargetList([NotNull] TargetList targetList)
		{
			TargetListId = targetList.Id;
			Name = targetList.Name;
		}

		/// <summary>The linked list's id.</summary>
		[CanBeNull]
		public TargetListId TargetListId { get; set; }

		/// <summary>The linked list's name when it was linked.</summary>
		[NotNull]
		public string Name { get; set; } = string.Empty;

		/// <summary>Returns the computers of the linked list.</summary>
		public override IEnumerable<string> GetComputerNames(DateTime date)
		{
			return GetComputerNames(date, new HashSet<TargetListId>());
		}

		/// <summary>Tells whether the other links the same list.</summary>
		public override bool Equals(object obj)
		{
			return obj is TargetTargetList other && other.TargetListId == TargetListId;
		}

		/// <summary>Returns the hash of the linked list's id.</summary>
		public override int GetHashCode()
		{
			return TargetListId?.GetHashCode() ?? 0;
		}

		/// <summary>Returns the computers of the linked list, unless it was visited already.</summary>
		internal override IEnumerable<string> GetComputerNames(DateTime date, ISet<TargetListId> visited)
		{
			if (TargetListId == null || !visited.Add(TargetListId))
			{
				return new string[0];
			}
			return TargetList.Open(TargetListId)?.GetComputerNames(date, visited) ?? new string[0];
		}
	}
}
