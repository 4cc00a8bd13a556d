using System;

namespace QuabeNix.CommandLine
{
	/// <summary>Marks a command's property that must be given: a command line without it is refused.</summary>
	[AttributeUsage(AttributeTargets.Property)]
	public sealed class RequiredAttribute : Attribute
	{
	}
}
