using System;

namespace QuabeNix.ScheduleTriggers
{
	/// <summary>Marks a TriggerTypeInfo class: a kind of trigger that schedules offer.</summary>
	[AttributeUsage(AttributeTargets.Class)]
	[MeansImplicitUse]
	public sealed class TriggerTypeInfoAttribute : Attribute
	{
	}
}
