// Stand-in for a Spiceworks server (reached over the network by the real integration): it answers only at this computer
// (localhost or its own name), with the groups and computers of spiceworks.xml beside the program.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using QuabeNix.Spiceworks;

namespace Spiceworks
{
	/// <summary>The Spiceworks server at a host and port, as the integration reads its groups and their computers.</summary>
	public sealed class SpiceworksServer
	{
		readonly string _hostName;
		readonly int _port;

		/// <summary>The server at the host and port.</summary>
		public SpiceworksServer(string hostName, int port)
		{
			_hostName = hostName;
			_port = port;
		}

		/// <summary>Returns every group.</summary>
		public IEnumerable<SpiceworksGroup> GetAllGroups()
		{
			return Read().Elements("Group").Select(item => new SpiceworksGroup(new SpiceworksGroupId((long)item.Attribute("Id")), (string)item.Attribute("Name"))).ToList();
		}

		/// <summary>Returns the computers of the group.</summary>
		public IEnumerable<SpiceworksComputer> GetGroupComputers(SpiceworksGroup group)
		{
			return Read().Elements("Group").Where(item => (long)item.Attribute("Id") == group.Id.Value).Elements("Computer")
				.Select(item => new SpiceworksComputer((int)item.Attribute("Id"), (string)item.Attribute("Name"), (string)item.Attribute("HostName"))).ToList();
		}

		XElement Read()
		{
			if (!_hostName.Equals("localhost", StringComparison.OrdinalIgnoreCase) && !_hostName.Equals(Environment.MachineName, StringComparison.OrdinalIgnoreCase))
			{
				throw new IOException("The Spiceworks server " + _hostName + ":" + _port + " can't be reached.");
			}
			return XDocument.Load(Path.Combine(AppContext.BaseDirectory, "Spiceworks", "spiceworks.xml")).Root;
		}
	}
}
