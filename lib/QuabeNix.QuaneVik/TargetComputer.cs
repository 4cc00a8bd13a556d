using System;
using System.Collections.Generic;
using System.Linq;
using QuabeNix.QuaneVik.Targets;

namespace QuabeNix.QuaneVik
{
	/// <summary>A computer targeted by its name; two with the same name (ignoring case) are equal.</summary>
	public sealed class TargetComputer : Target
	{
		TargetComputer()
			: this(string.Empty)
		{
		}

		/// <summary>Targets the computer of the name.</summary>
		public TargetComputer([NotNull] string name)
		{
			Name = name.Trim();
		}

		/// <summary>The computer's name (or address).</summary>
		[NotNull]
		public string Name { get; set; }

		/// <summary>Whether the name is not empty and holds only letters, digits, '-', '.' and '_'.</summary>
		public override bool IsValidName => Name.IsNotEmpty() && Name.All(item => char.IsLetterOrDigit(item) || item == '-' || item == '.' || item == '_');

		/// <summary>The computer's name.</summary>
		public override IEnumerable<string> GetComputerNames(DateTime date)
		{
			return new[] { Name };
		}

		/// <summary>Tells whether the other targets a computer of the same name.</summary>
		public override bool Equals(object obj)
		{
			return obj is TargetComputer other && other.Name.EqualsIgnoreCase(Name);
		}

		/// <summary>Returns the hash of the name, ignoring case.</summary>
		public override int GetHashCode()
		{
			return StringComparer.OrdinalIgnoreCase.GetHashCode(Name);
		}
	}
}
