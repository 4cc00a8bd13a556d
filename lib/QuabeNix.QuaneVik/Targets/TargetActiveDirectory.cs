using System;
using System.Collections.Generic;
using System.Linq;
using QuabeNix.ActiveDirectory;

namespace QuabeNix.QuaneVik.Targets
{
	/// <summary>A link to an Active Directory container: it stands for the computers in it each time it is used; two linking the same container the same way are equal.</summary>
	public sealed class TargetActiveDirectory : Target
	{
		TargetActiveDirectory()
		{
		}

		/// <summary>Links the container; when asked, only its organizational units are searched below it.</summary>
		public TargetActiveDirectory([NotNull] ADObject container, bool onlyGroupPolicyContainers)
		{
			Name = container.Name;
			Path = container.Path;
			OnlyGroupPolicyContainers = onlyGroupPolicyContainers;
		}

		/// <summary>The container's name.</summary>
		[NotNull]
		public string Name { get; set; } = string.Empty;

		/// <summary>The container's distinguished name.</summary>
		[NotNull]
		public string Path { get; set; } = string.Empty;

		/// <summary>Whether only the organizational units below the container are searched.</summary>
		public bool OnlyGroupPolicyContainers { get; set; }

		/// <summary>Returns the DNS host names (else names) of the computers in the container now.</summary>
		public override IEnumerable<string> GetComputerNames(DateTime date)
		{
			return ADLookup.GetComputers(Path, OnlyGroupPolicyContainers).Select(item => item.DnsHostName.IfEmpty(item.Name)).ToList();
		}

		/// <summary>Tells whether the other links the same container the same way.</summary>
		public override bool Equals(object obj)
		{
			return obj is TargetActiveDirectory other && other.Path.EqualsIgnoreCase(Path) && other.OnlyGroupPolicyContainers == OnlyGroupPolicyContainers;
		}

		/// <summary>Returns the hash of the container's name, ignoring case.</summary>
		public override int GetHashCode()
		{
			return StringComparer.OrdinalIgnoreCase.GetHashCode(Path);
		}
	}
}
