using System;

namespace QuabeNix
{
	/// <summary>Marks a value that may be null.</summary>
	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.Delegate | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Class | AttributeTargets.Interface)]
	public sealed class CanBeNullAttribute : Attribute
	{
	}
}
