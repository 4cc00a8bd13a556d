using System;

namespace QuabeNix
{
	/// <summary>Marks an attribute whose targets are used implicitly (found by reflection).</summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class MeansImplicitUseAttribute : Attribute
	{
	}
}
