namespace QuabeNix.Spiceworks
{
	/// <summary>A computer known to the Spiceworks server.</summary>
	public sealed class SpiceworksComputer
	{
		/// <summary>Holds the computer's id, name and host name.</summary>
		public SpiceworksComputer(int id, [NotNull] string name, [NotNull] string hostName)
		{
			Id = id;
			Name = name;
			HostName = hostName;
		}

		/// <summary>The computer's id on the server.</summary>
		public int Id { get; }

		/// <summary>The computer's name.</summary>
		[NotNull]
		public string Name { get; }

		/// <summary>The computer's DNS host name, by which it is deployed to.</summary>
		[NotNull]
		public string HostName { get; }
	}
}
