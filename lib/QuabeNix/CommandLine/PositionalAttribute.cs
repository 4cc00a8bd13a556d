using System;

namespace QuabeNix.CommandLine
{
	/// <summary>Lets a command's property be given without its name, as the n-th such argument (counted from 1).</summary>
	[AttributeUsage(AttributeTargets.Property)]
	public sealed class PositionalAttribute : Attribute
	{
		/// <summary>Gives the position, counted from 1.</summary>
		public PositionalAttribute(int position)
		{
			Position = position;
		}

		/// <summary>The position, counted from 1.</summary>
		public int Position { get; }
	}
}
