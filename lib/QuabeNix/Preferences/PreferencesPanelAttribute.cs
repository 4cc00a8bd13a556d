using System;

namespace QuabeNix.Preferences
{
	/// <summary>
	/// Marks a control as the preferences window's page for the settings view model of the given type
	/// (see <see cref="IPreferencesViewModel"/>); the window finds every control so marked.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class PreferencesPanelAttribute : Attribute
	{
		/// <summary>Marks the page of the settings view model type.</summary>
		public PreferencesPanelAttribute([NotNull] Type viewModelType)
		{
			ViewModelType = viewModelType;
		}

		/// <summary>The type of the settings view model the page edits.</summary>
		[NotNull]
		public Type ViewModelType { get; }
	}
}
