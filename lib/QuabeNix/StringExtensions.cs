using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;

namespace QuabeNix
{
	/// <summary>Helpers for strings.</summary>
	public static class StringExtensions
	{
		/// <summary>
		/// "\r\n" comes first so that a CRLF splits once; otherwise "a\r\nb" would give an empty
		/// line between "a" and "b".
		/// </summary>
		static readonly string[] _lineBreaks = { "\r\n", "\n", "\r" };

		/// <summary>Returns the value's text, or an empty string for null.</summary>
		[NotNull]
		public static string AsString([CanBeNull] this object value)
		{
			// Convert.ToString can return null for an object whose ToString does; that also
			// becomes empty.
			return value == null ? string.Empty : Convert.ToString(value, CultureInfo.CurrentCulture) ?? string.Empty;
		}

		/// <summary>Reads text as a boolean: "true", "yes", "on" or a non-zero number are true, anything else false.</summary>
		public static bool AsBool([CanBeNull] this string text)
		{
			var value = text.AsString().Trim();
			// Only whole numbers count: "2" and "-1" are true, "0" is false, and "1.0" is false
			// because it isn't an integer. Surrounding spaces are ignored.
			return value.EqualsIgnoreCase("true") || value.EqualsIgnoreCase("yes") || value.EqualsIgnoreCase("on")
				|| (long.TryParse(value, out var number) && number != 0);
		}

		/// <summary>Returns the value of <typeparamref name="TEnum"/> named by the text, or its default when none is.</summary>
		public static TEnum AsEnum<TEnum>([CanBeNull] this string text) where TEnum : struct
		{
			// Matching ignores case. Enum.TryParse also takes numbers ("5" gives 5 even when no
			// member has it) and comma lists of names.
			return Enum.TryParse(text.AsString(), true, out TEnum value) ? value : default;
		}

		/// <summary>Parses the text as an XML element; null when the text isn't XML.</summary>
		[CanBeNull]
		public static XElement AsXElement([NotNull] this string text)
		{
			try
			{
				// Only malformed XML returns null; other exceptions still propagate.
				return XElement.Parse(text);
			}
			catch (System.Xml.XmlException)
			{
				return null;
			}
		}

		/// <summary>Tells whether the text is null or empty.</summary>
		public static bool IsEmpty([CanBeNull] this string text)
		{
			return string.IsNullOrEmpty(text);
		}

		/// <summary>Tells whether the text has at least one character.</summary>
		public static bool IsNotEmpty([CanBeNull] this string text)
		{
			return !string.IsNullOrEmpty(text);
		}

		/// <summary>Returns the text, or <paramref name="replacement"/> when it is null or empty.</summary>
		public static string IfEmpty([CanBeNull] this string text, string replacement)
		{
			return text.IsEmpty() ? replacement : text;
		}

		/// <summary>Compares two texts ignoring case.</summary>
		public static bool EqualsIgnoreCase([CanBeNull] this string text, [CanBeNull] string other)
		{
			// Ordinal comparison; unlike EqualsIgnoreCaseInvariant it applies no culture rules.
			return string.Equals(text, other, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>Compares two texts ignoring case, by the invariant culture.</summary>
		public static bool EqualsIgnoreCaseInvariant([CanBeNull] this string text, [CanBeNull] string other)
		{
			return string.Equals(text, other, StringComparison.InvariantCultureIgnoreCase);
		}

		/// <summary>Tells whether the text starts with <paramref name="value"/>, ignoring case.</summary>
		public static bool StartsWithIgnoreCase([NotNull] this string text, [NotNull] string value)
		{
			return text.StartsWith(value, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>Tells whether the text ends with <paramref name="value"/>, ignoring case.</summary>
		public static bool EndsWithIgnoreCase([NotNull] this string text, [NotNull] string value)
		{
			return text.EndsWith(value, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>Joins the items' texts with the separator.</summary>
		[NotNull]
		public static string JoinItems([NotNull] string separator, [NotNull] IEnumerable<object> items)
		{
			return string.Join(separator, items.Select(item => item.AsString()));
		}

		/// <summary>Joins the texts with the separator.</summary>
		[NotNull]
		public static string JoinWith([NotNull] this IEnumerable<string> items, [NotNull] string separator)
		{
			return string.Join(separator, items);
		}

		/// <summary>Joins the texts into a list with the separator (e.g. "a, b, c").</summary>
		[NotNull]
		public static string ToStringList([NotNull] this IEnumerable<string> items, [NotNull] string separator)
		{
			return items.JoinWith(separator);
		}

		/// <summary>Joins the texts, one a line.</summary>
		[NotNull]
		public static string JoinLines([NotNull] this IEnumerable<string> items)
		{
			return items.JoinWith(Environment.NewLine);
		}

		/// <summary>Splits the text into its lines; a null text has none.</summary>
		[NotNull]
		public static string[] SplitLines([CanBeNull] this string text, bool removeEmptyLines = true)
		{
			// By default blank lines are dropped, but lines holding only spaces are kept.
			return text.AsString().Split(_lineBreaks, removeEmptyLines ? StringSplitOptions.RemoveEmptyEntries : StringSplitOptions.None);
		}

		/// <summary>Decodes a URL-encoded text ("%20" and "+" become spaces).</summary>
		[NotNull]
		public static string UrlDecode([NotNull] this string text)
		{
			return WebUtility.UrlDecode(text);
		}

		/// <summary>Splits one line of comma-separated values; quoted values may hold commas and doubled quotes.</summary>
		[NotNull]
		public static string[] ParseCsvLine([NotNull] this string line)
		{
			// Example: a,"b,c","d""e" gives a | b,c | d"e. Spaces are kept as they are, and a
			// quote that is never closed takes the rest of the line.
			var values = new List<string>();
			var value = new StringBuilder();
			var quoted = false;
			for (var index = 0; index < line.Length; index++)
			{
				var c = line[index];
				if (quoted)
				{
					if (c != '"')
					{
						value.Append(c);
					}
					else if (index + 1 < line.Length && line[index + 1] == '"')
					{
						value.Append('"');
						index++;
					}
					else
					{
						quoted = false;
					}
				}
				else if (c == '"')
				{
					quoted = true;
				}
				else if (c == ',')
				{
					values.Add(value.ToString());
					value.Clear();
				}
				else
				{
					value.Append(c);
				}
			}
			// The last value is always added, so "" gives one empty value and "a," gives "a" and
			// an empty value.
			values.Add(value.ToString());
			return values.ToArray();
		}
	}
}
