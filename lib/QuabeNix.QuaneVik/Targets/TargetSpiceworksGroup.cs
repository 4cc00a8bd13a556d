using System;
using System.Collections.Generic;
using System.Linq;
using QuabeNix.Spiceworks;

namespace QuabeNix.QuaneVik.Targets
{
	/// <summary>A link to a Spiceworks group: it stands for the group's computers as the server has them each time it is used; two linking the same group are equal.</summary>
	public sealed class TargetSpiceworksGroup : Target
	{
		TargetSpiceworksGroup()
		{
		}

		/// <summary>Links the group of the id.</summary>
		public TargetSpiceworksGroup([NotNull] string name, [NotNull] SpiceworksGroupId groupId)
		{
			Name = name;
			GroupId = groupId;
		}

		/// <summary>The group's name when it was linked.</summary>
		[NotNull]
		public string Name { get; set; } = string.Empty;

		/// <summary>The group's id on the server.</summary>
		[CanBeNull]
		public SpiceworksGroupId GroupId { get; set; }

		/// <summary>Returns the host names of the group's computers, read from the Spiceworks server.</summary>
		public override IEnumerable<string> GetComputerNames(DateTime date)
		{
			// Asks the server on every call, not the cache. GroupId must be set; Name is the name
			// at the time of linking.
			return SpiceworksSettings.Current.Server.GetGroupComputers(new SpiceworksGroup(Assert.NotNull(GroupId), Name)).Select(item => item.HostName).ToList();
		}

		/// <summary>Tells whether the other links the same group.</summary>
		public override bool Equals(object obj)
		{
			// Only the group id counts, so links made under different names of the same group are
			// equal.
			return obj is TargetSpiceworksGroup other && other.GroupId == GroupId;
		}

		/// <summary>Returns the hash of the group's id.</summary>
		public override int GetHashCode()
		{
			// A null id hashes to 0, in line with Equals treating two null ids as equal.
			return GroupId?.GetHashCode() ?? 0;
		}
	}
}
