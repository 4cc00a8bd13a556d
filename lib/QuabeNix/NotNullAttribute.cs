using System;

namespace QuabeNix
{
	/// <summary>Marks a value that is never null.</summary>
	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.Delegate | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Class | AttributeTargets.Interface)]
	public sealed class NotNullAttribute : Attribute
	{
	}
}
