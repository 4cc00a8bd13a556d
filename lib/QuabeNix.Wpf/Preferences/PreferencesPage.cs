using System;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows;

namespace QuabeNix.Preferences
{
	/// <summary>
	/// A page of the preferences window: a control marked with <see cref="PreferencesPanelAttribute"/>, made when first shown, and the
	/// settings view model it edits (the <c>Current</c> of the attribute's type), which becomes its DataContext.
	/// </summary>
	sealed class PreferencesPage
	{
		[NotNull]
		readonly Plugin<PreferencesPanelAttribute, FrameworkElement> _plugin;

		/// <summary>Describes the page of the marked control.</summary>
		public PreferencesPage([NotNull] Plugin<PreferencesPanelAttribute, FrameworkElement> plugin)
		{
			_plugin = plugin;
			ViewModel = ViewModelType.GetProperty("Current", BindingFlags.Public | BindingFlags.Static)?.GetValue(null);
			var title = plugin.Type.GetProperty("Title", typeof(string));
			Title = title != null ? (string)title.GetValue(plugin.Instance) : TitleOf(plugin.Type.Name);
		}

		/// <summary>The type of the settings view model the page edits.</summary>
		[NotNull]
		public Type ViewModelType => _plugin.Attribute.ViewModelType;

		/// <summary>The settings view model the page edits, or null when its type has no Current.</summary>
		[CanBeNull]
		public object ViewModel { get; }

		/// <summary>The page's name in the list: the control's Title when it has one, else its type's name without "PreferencesControl", in words.</summary>
		[NotNull]
		public string Title { get; }

		/// <summary>Whether the page's control has been made (and may have changed its view model).</summary>
		public bool IsShown { get; private set; }

		/// <summary>The page's control, made on first use with the view model as its DataContext.</summary>
		[NotNull]
		public FrameworkElement Panel
		{
			get
			{
				var panel = _plugin.Instance;
				if (!IsShown && ViewModel != null)
				{
					panel.DataContext = ViewModel;
				}
				IsShown = true;
				return panel;
			}
		}

		/// <summary>The title, as the list shows it.</summary>
		public override string ToString()
		{
			return Title;
		}

		[NotNull]
		static string TitleOf([NotNull] string typeName)
		{
			var name = Regex.Replace(typeName, "(Preferences)?(Control|Panel)$", string.Empty);
			return Regex.Replace(name, "(?<=[a-z])(?=[A-Z])", " ");
		}
	}
}
