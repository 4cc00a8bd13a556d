using System;

namespace QuabeNix
{
	/// <summary>Marks a static method without parameters that subscribes to view model events; <see cref="ViewModelService.InitializeEventListeners"/> calls it at start.</summary>
	[AttributeUsage(AttributeTargets.Method)]
	[MeansImplicitUse]
	public sealed class ViewModelEventInitializerAttribute : Attribute
	{
	}
}
