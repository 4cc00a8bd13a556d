namespace QuabeNix.Spiceworks
{
	/// <summary>A group of computers on the Spiceworks server.</summary>
	public sealed class SpiceworksGroup
	{
		/// <summary>Holds the group's id and name.</summary>
		public SpiceworksGroup([NotNull] SpiceworksGroupId id, [NotNull] string name)
		{
			Id = id;
			Name = name;
		}

		/// <summary>Published with a group's id when its computers were read again from the server.</summary>
		[NotNull]
		public static NotifyPublisher<SpiceworksGroupId> Updated { get; } = new NotifyPublisher<SpiceworksGroupId>();

		/// <summary>The group's id on the server.</summary>
		[NotNull]
		public SpiceworksGroupId Id { get; }

		/// <summary>The group's name.</summary>
		[NotNull]
		public string Name { get; }
	}
}
