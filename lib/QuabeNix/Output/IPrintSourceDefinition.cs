namespace QuabeNix.Output
{
	/// <summary>A saved definition of what a report prints (a report profile), edited in a copy that is saved when accepted.</summary>
	public interface IPrintSourceDefinition
	{
		/// <summary>The definition's name.</summary>
		[NotNull]
		string Name { get; }

		/// <summary>Returns a copy to edit.</summary>
		[NotNull]
		IPrintSourceDefinition Clone();

		/// <summary>Saves the definition, and updates or adds the saved one it is a copy of.</summary>
		void Save();
	}
}
