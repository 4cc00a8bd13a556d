using System;

namespace QuabeNix.CommandLine
{
	/// <summary>Marks a command that may run in Free mode; <see cref="CommandProcessor"/> refuses any other while the licence is in Free mode.</summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class FreeModeCommandAttribute : Attribute
	{
	}
}
