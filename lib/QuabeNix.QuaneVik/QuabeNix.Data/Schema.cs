using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace QuabeNix.Data
{
	/// <summary>The schema that this program's database has: every table declared as a static <see cref="DatabaseTable"/> field of this assembly.</summary>
	public sealed class Schema
	{
		const BindingFlags StaticFields = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		Schema([NotNull] IReadOnlyList<DatabaseTable> tables)
		{
			Tables = tables;
			Version = tables.Max(item => item.Version);
		}

		/// <summary>The schema of this program.</summary>
		[NotNull]
		public static Schema Current { get; } = new Schema(FindTables());

		/// <summary>The tables, in order of the version that brought them.</summary>
		[NotNull]
		public IReadOnlyList<DatabaseTable> Tables { get; }

		/// <summary>The schema's version: the newest version of its tables.</summary>
		public int Version { get; }

		[NotNull]
		static IReadOnlyList<DatabaseTable> FindTables()
		{
			return typeof(Schema).Assembly.GetTypes()
				.SelectMany(type => type.GetFields(StaticFields))
				.Where(field => field.FieldType == typeof(DatabaseTable))
				.Select(field => (DatabaseTable)field.GetValue(null))
				.OrderBy(item => item.Version)
				.ThenBy(item => item.Name)
				.ToList();
		}
	}
}
