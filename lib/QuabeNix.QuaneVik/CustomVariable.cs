using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using QuabeNix.Data;

namespace QuabeNix.QuaneVik
{
	/// <summary>A variable that the user defines, written $(Name) in file names and replaced by its value; all are kept as one database setting.</summary>
	public sealed class CustomVariable
	{
		const string Setting = "Custom Variables";

		/// <summary>The variable's name, without $( ).</summary>
		[CanBeNull]
		public string Name { get; set; }

		/// <summary>What the variable stands for.</summary>
		[CanBeNull]
		public string Value { get; set; }

		/// <summary>Reads the kept variables.</summary>
		[NotNull]
		public static List<CustomVariable> LoadAll()
		{
			return JsonSerializer.Deserialize<List<CustomVariable>>(ReadJson());
		}

		/// <summary>Keeps the variables (those without a name are left out); two of the same name are refused.</summary>
		public static void SaveAll([NotNull] IEnumerable<CustomVariable> variables)
		{
			var kept = variables.Where(item => item.Name.IsNotEmpty()).Select(item => new CustomVariable { Name = item.Name.Trim(), Value = item.Value.AsString() }).ToList();
			var duplicate = kept.GroupBy(item => item.Name, StringComparer.OrdinalIgnoreCase).FirstOrDefault(group => group.Count() > 1);
			if (duplicate != null)
			{
				throw new InvalidOperationException("There are two variables named " + duplicate.Key + ".");
			}
			DatabaseManager.WriteSetting(Setting, ToJson(kept));
		}

		/// <summary>Returns the text with each kept variable $(Name) replaced by its value.</summary>
		[NotNull]
		public static string Expand([CanBeNull] string text)
		{
			return LoadAll().Aggregate(text.AsString(), (result, item) => result.Replace("$(" + item.Name + ")", item.Value, StringComparison.OrdinalIgnoreCase));
		}

		/// <summary>The kept variables as JSON.</summary>
		[NotNull]
		internal static string ReadJson()
		{
			return DatabaseManager.ReadSetting(Setting, "[]").AsString();
		}

		/// <summary>The variables as JSON, as they are kept.</summary>
		[NotNull]
		internal static string ToJson([NotNull] IEnumerable<CustomVariable> variables)
		{
			return JsonSerializer.Serialize(variables);
		}
	}
}
