using System;

namespace QuabeNix
{
	/// <summary>Marks a type or member that is part of the public API, so it is not reported as unused.</summary>
	[AttributeUsage(AttributeTargets.All)]
	public sealed class PublicAPIAttribute : Attribute
	{
	}
}
