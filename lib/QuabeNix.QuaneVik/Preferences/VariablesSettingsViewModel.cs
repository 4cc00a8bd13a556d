using System.Collections.ObjectModel;
using QuabeNix.Preferences;

namespace QuabeNix.QuaneVik.Preferences
{
	/// <summary>The custom variables page: the variables, added, edited and deleted in the list, kept by AcceptChanges.</summary>
	public sealed class VariablesSettingsViewModel : NotifyObject, IPreferencesViewModel
	{
		VariablesSettingsViewModel()
		{
		}

		/// <summary>The custom variables settings.</summary>
		[NotNull]
		public static VariablesSettingsViewModel Current { get; } = new VariablesSettingsViewModel();

		/// <summary>The variables as edited.</summary>
		[NotNull]
		public ObservableCollection<CustomVariable> Variables { get; } = new ObservableCollection<CustomVariable>();

		/// <summary>Whether the variables differ from those kept.</summary>
		public bool IsChanged => CustomVariable.ToJson(Variables) != CustomVariable.ReadJson();

		/// <summary>Keeps the variables.</summary>
		public void AcceptChanges()
		{
			CustomVariable.SaveAll(Variables);
			RejectChanges();
		}

		/// <summary>Shows the kept variables again.</summary>
		public void RejectChanges()
		{
			Variables.Clear();
			CustomVariable.LoadAll().ForEach(Variables.Add);
		}

		[ViewModelEventInitializer]
		static void ViewModelEventInitializer()
		{
			AppViewModel.Current.Loading.Subscribe(Current.RejectChanges);
		}
	}
}
