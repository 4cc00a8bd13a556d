using System;

namespace QuabeNix
{
	/// <summary>Marks a symbol that is used implicitly (by reflection or binding), so it is not reported as unused.</summary>
	[AttributeUsage(AttributeTargets.All)]
	public sealed class UsedImplicitlyAttribute : Attribute
	{
	}
}
