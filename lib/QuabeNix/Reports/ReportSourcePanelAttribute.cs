using System;

namespace QuabeNix.Reports
{
	/// <summary>Marks a control as the panel that edits report definitions of the given view model type in the report definition window.</summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class ReportSourcePanelAttribute : Attribute
	{
		/// <summary>Marks the panel of the report definition view model type.</summary>
		public ReportSourcePanelAttribute([NotNull] Type definitionType)
		{
			DefinitionType = definitionType;
		}

		/// <summary>The type of the report definition view model the panel edits.</summary>
		[NotNull]
		public Type DefinitionType { get; }
	}
}
