using System;
using System.Collections.Generic;

namespace QuabeNix.CommandLine
{
	/// <summary>
	/// Command line arguments read as parameters: "-Name" starts a named parameter whose values are the arguments after it,
	/// up to the next name; values before any name are positional. An empty argument is skipped, and a value that would
	/// read as a name is given in quotes (see <see cref="Escape"/>).
	/// </summary>
	public sealed class Parameters
	{
		[NotNull]
		readonly Dictionary<string, List<string>> _named = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);

		[NotNull]
		readonly List<string> _positional = new List<string>();

		/// <summary>Reads the arguments.</summary>
		public Parameters([NotNull] IEnumerable<string> args)
		{
			List<string> values = _positional;
			foreach (var arg in args)
			{
				if (arg.IsEmpty())
				{
					continue;
				}
				if (arg.Length > 1 && arg.StartsWith("-", StringComparison.Ordinal))
				{
					values = new List<string>();
					_named[arg.Substring(1)] = values;
				}
				else
				{
					values.Add(arg.Length > 1 && arg.StartsWith("\"", StringComparison.Ordinal) && arg.EndsWith("\"", StringComparison.Ordinal) ? arg.Substring(1, arg.Length - 2) : arg);
				}
			}
		}

		/// <summary>The names given.</summary>
		[NotNull]
		public IEnumerable<string> Names => _named.Keys;

		/// <summary>The values given without a name, in order.</summary>
		[NotNull]
		public IReadOnlyList<string> Positional => _positional;

		/// <summary>The values of the named parameter (ignoring case), or null when it was not given.</summary>
		[CanBeNull]
		public IReadOnlyList<string> this[[NotNull] string name] => _named.GetValue(name);

		/// <summary>Returns the value as an argument that reads as that value: one that would read as a name, or is quoted, is put in quotes.</summary>
		[NotNull]
		public static string Escape([NotNull] string value)
		{
			return value.StartsWith("-", StringComparison.Ordinal) || value.StartsWith("\"", StringComparison.Ordinal) ? "\"" + value + "\"" : value;
		}
	}
}
