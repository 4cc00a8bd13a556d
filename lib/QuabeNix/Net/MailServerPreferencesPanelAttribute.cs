using System;

namespace QuabeNix.Net
{
	/// <summary>Marks a control as a panel of the mail server preferences page, editing the settings view model of the given type (its static Current).</summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class MailServerPreferencesPanelAttribute : Attribute
	{
		/// <summary>Marks the panel of the settings view model type.</summary>
		public MailServerPreferencesPanelAttribute([NotNull] Type viewModelType)
		{
			ViewModelType = viewModelType;
		}

		/// <summary>The type of the settings view model the panel edits.</summary>
		[NotNull]
		public Type ViewModelType { get; }
	}
}
