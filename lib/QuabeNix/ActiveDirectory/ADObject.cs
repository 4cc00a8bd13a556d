namespace QuabeNix.ActiveDirectory
{
	/// <summary>An object of Active Directory: a container or a computer, by its distinguished name.</summary>
	public sealed class ADObject
	{
		/// <summary>Holds the object's distinguished name, name and (for a computer) DNS host name.</summary>
		public ADObject([NotNull] string path, [NotNull] string name, [NotNull] string dnsHostName)
		{
			Path = path;
			Name = name;
			DnsHostName = dnsHostName;
		}

		/// <summary>The object's distinguished name, e.g. OU=Sales,DC=corp,DC=example.</summary>
		[NotNull]
		public string Path { get; }

		/// <summary>The object's name.</summary>
		[NotNull]
		public string Name { get; }

		/// <summary>A computer's DNS host name; empty when it has none.</summary>
		[NotNull]
		public string DnsHostName { get; }
	}
}
