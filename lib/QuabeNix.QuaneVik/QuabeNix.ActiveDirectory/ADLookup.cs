using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using QuabeNix.Data;

namespace QuabeNix.ActiveDirectory
{
	/// <summary>
	/// Looks computers and containers up in Active Directory: those the user picks in the object picker, and the computers of a container.
	/// The directory, with the picker's answer, is read from the file of the "Active Directory Server" setting (by default the stand-in
	/// ActiveDirectory\Directory.xml beside the program).
	/// </summary>
	public static class ADLookup
	{
		const string ServerSetting = "Active Directory Server";

		/// <summary>Returns the computers the user picks.</summary>
		[NotNull]
		public static IEnumerable<ADLookupComputer> LookupComputers()
		{
			var directory = OpenDirectory();
			// The names are separated by spaces and compared ignoring case. The result comes from
			// the directory, so a picked name that isn't there is left out, and a name picked
			// twice still gives one entry per match.
			var picked = ((string)directory.Element("Picker")?.Attribute("Computers")).AsString().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			return FindComputers(directory, false).Where(item => picked.Contains(item.Name, StringComparer.OrdinalIgnoreCase)).Select(item => new ADLookupComputer(item)).ToList();
		}

		/// <summary>Returns the container the user picks, or null; tells whether the user chose to search only its organizational units below it.</summary>
		[CanBeNull]
		public static ADObject LookupComputerContainer(out bool onlyGroupPolicyContainers)
		{
			var directory = OpenDirectory();
			var picker = directory.Element("Picker");
			// A missing picker or attribute means all containers below are searched.
			onlyGroupPolicyContainers = (bool?)picker?.Attribute("OnlyGroupPolicyContainers") ?? false;
			// With no Container attribute the path is null, so no container is found.
			var container = FindContainer(directory, (string)picker?.Attribute("Container"));
			return container == null ? null : new ADObject((string)container.Attribute("Path"), (string)container.Attribute("Name"), string.Empty);
		}

		/// <summary>Returns the computers in the container and the containers below it (only organizational units, when asked); none when the container is gone.</summary>
		[NotNull]
		public static IEnumerable<ADObject> GetComputers([NotNull] string containerPath, bool onlyGroupPolicyContainers)
		{
			var container = FindContainer(OpenDirectory(), containerPath);
			return container == null ? new ADObject[0] : FindComputers(container, onlyGroupPolicyContainers);
		}

		[NotNull]
		static XElement OpenDirectory()
		{
			// Read on every call, so a changed setting or file is used without a restart. An unset
			// setting falls back to the file beside the program.
			var fileName = DatabaseManager.ReadSetting(ServerSetting, null).IfEmpty(Path.Combine(AppContext.BaseDirectory, "ActiveDirectory", "Directory.xml"));
			return Assert.NotNull(XDocument.Load(fileName).Root);
		}

		[CanBeNull]
		static XElement FindContainer([NotNull] XElement directory, [CanBeNull] string path)
		{
			// The root itself can match. Paths are compared ignoring case, and the first in
			// document order wins.
			return path == null ? null : directory.DescendantsAndSelf().FirstOrDefault(item => ((string)item.Attribute("Path")).EqualsIgnoreCase(path));
		}

		[NotNull]
		static List<ADObject> FindComputers([NotNull] XElement container, bool onlyGroupPolicyContainers)
		{
			var path = (string)container.Attribute("Path");
			// For example, PC1 in "OU=Lab,DC=corp" becomes "CN=PC1,OU=Lab,DC=corp".
			var computers = from item in container.Elements("Computer")
				let name = (string)item.Attribute("Name")
				select new ADObject("CN=" + name + "," + path, name, ((string)item.Attribute("DnsHostName")).AsString());
			// A skipped container's whole subtree is skipped too, including any organizational
			// units nested in it.
			var below = container.Elements("Container").Where(item => !onlyGroupPolicyContainers || ((string)item.Attribute("Path")).StartsWithIgnoreCase("OU="));
			// A container's own computers come first, then those below it, depth first.
			return computers.Concat(below.SelectMany(item => FindComputers(item, onlyGroupPolicyContainers))).ToList();
		}
	}
}
