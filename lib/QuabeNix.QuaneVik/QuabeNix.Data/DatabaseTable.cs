namespace QuabeNix.Data
{
	/// <summary>
	/// A table of the product's database, and the schema version that brought it. A domain declares its tables as static fields
	/// of its own classes; <see cref="Schema"/> finds them all.
	/// </summary>
	public sealed class DatabaseTable
	{
		/// <summary>Defines the table.</summary>
		/// <param name="version">The schema version that brought the table; a database of an older version gets it on upgrade.</param>
		/// <param name="name">The table's name.</param>
		/// <param name="columns">The column definitions, as CREATE TABLE takes them.</param>
		public DatabaseTable(int version, [NotNull] string name, [NotNull] string columns)
		{
			Version = version;
			Name = name;
			Columns = columns;
		}

		/// <summary>The schema version that brought the table.</summary>
		public int Version { get; }

		/// <summary>The table's name.</summary>
		[NotNull]
		public string Name { get; }

		/// <summary>The column definitions.</summary>
		[NotNull]
		public string Columns { get; }

		/// <summary>The statement that creates the table when it doesn't exist.</summary>
		[NotNull]
		public string CreateSql => "CREATE TABLE IF NOT EXISTS " + Name + " (" + Columns + ")";
	}
}
