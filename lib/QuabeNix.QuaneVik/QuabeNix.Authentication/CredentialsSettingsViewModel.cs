using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using QuabeNix.Preferences;
using QuabeNix.QuaneVik;

namespace QuabeNix.Authentication
{
	/// <summary>The credentials page: the saved credentials, added, edited and deleted on the page, and the default chosen; kept by AcceptChanges.</summary>
	public sealed class CredentialsSettingsViewModel : NotifyObject, IPreferencesViewModel
	{
		[NotNull]
		static readonly NotifyProperty<CredentialsSettingsViewModel, CredentialsViewModel> SelectedProperty = new NotifyProperty<CredentialsSettingsViewModel, CredentialsViewModel>("Selected");

		[NotNull]
		static readonly NotifyProperty<CredentialsSettingsViewModel, CredentialsViewModel> DefaultProperty = new NotifyProperty<CredentialsSettingsViewModel, CredentialsViewModel>("Default");

		[NotNull]
		readonly Dictionary<CredentialsViewModel, Credentials> _models = new Dictionary<CredentialsViewModel, Credentials>();

		[NotNull]
		readonly HashSet<CredentialsViewModel> _changed = new HashSet<CredentialsViewModel>();

		[NotNull]
		readonly List<Credentials> _deleted = new List<Credentials>();

		[CanBeNull]
		CredentialsViewModel _savedDefault;

		CredentialsSettingsViewModel()
		{
			New = new ViewModelCommand(parameter => Add(new Credentials(string.Empty, string.Empty), true));
			Delete = new ViewModelCommand(parameter => Remove(Selected));
			SetDefault = new ViewModelCommand(parameter => Default = Selected ?? Default);
		}

		/// <summary>The credentials settings.</summary>
		[NotNull]
		public static CredentialsSettingsViewModel Current { get; } = new CredentialsSettingsViewModel();

		/// <summary>The credentials as edited on the page (copies of the saved ones, and new ones).</summary>
		[NotNull]
		public ObservableCollection<CredentialsViewModel> Credentials { get; } = new ObservableCollection<CredentialsViewModel>();

		/// <summary>The credentials selected on the page, which the commands act on.</summary>
		[CanBeNull]
		public CredentialsViewModel Selected
		{
			get => GetValue(SelectedProperty);
			set => SetValue(SelectedProperty, value);
		}

		/// <summary>The credentials chosen as the default.</summary>
		[CanBeNull]
		public CredentialsViewModel Default
		{
			get => GetValue(DefaultProperty);
			private set => SetValue(DefaultProperty, value);
		}

		/// <summary>Adds new credentials and selects them; the first become the default.</summary>
		[NotNull]
		public ViewModelCommand New { get; }

		/// <summary>Deletes the selected credentials; when they were the default, the first saved of those left become it, as <see cref="Authentication.Credentials.OpenDefault"/> does.</summary>
		[NotNull]
		public ViewModelCommand Delete { get; }

		/// <summary>Makes the selected credentials the default.</summary>
		[NotNull]
		public ViewModelCommand SetDefault { get; }

		/// <summary>Whether credentials were added, edited or deleted, or another default chosen.</summary>
		public bool IsChanged => _changed.Count > 0 || _deleted.Count > 0 || Default != _savedDefault;

		/// <summary>Deletes, then saves the default, then the other changed credentials; each needs a user name.</summary>
		public void AcceptChanges()
		{
			if (Credentials.Any(item => item.UserName.Trim().IsEmpty()))
			{
				throw new InvalidOperationException("Credentials need a user name.");
			}
			_deleted.ForEach(model => model.Delete());
			if (Default != null && (Default != _savedDefault || _changed.Contains(Default)))
			{
				_models[Default].IsDefault = true;
				Default.AcceptChanges();
			}
			foreach (var item in _changed.Where(item => item != Default))
			{
				_models[item].IsDefault = false;
				item.AcceptChanges();
			}
			CredentialsViewModel.Load();
			RejectChanges();
		}

		/// <summary>Shows the saved credentials again.</summary>
		public void RejectChanges()
		{
			Credentials.Clear();
			_models.Clear();
			_changed.Clear();
			_deleted.Clear();
			Selected = null;
			var defaultId = Authentication.Credentials.OpenDefault().Id;
			Authentication.Credentials.LoadAll().ForEach(model => Add(model, false));
			_savedDefault = Credentials.FirstOrDefault(item => item.CredentialsId == defaultId);
			Default = _savedDefault;
		}

		void Add([NotNull] Credentials model, bool isNew)
		{
			var item = new CredentialsViewModel(model);
			item.PropertyChanged.Subscribe((sender, e) => _changed.Add(item));
			_models[item] = model;
			Credentials.Add(item);
			if (isNew)
			{
				_changed.Add(item);
				Selected = item;
				Default ??= item;
			}
		}

		void Remove([CanBeNull] CredentialsViewModel item)
		{
			if (item == null)
			{
				return;
			}
			Credentials.Remove(item);
			_changed.Remove(item);
			if (item.CredentialsId != null)
			{
				_deleted.Add(_models[item]);
			}
			Selected = null;
			if (Default == item)
			{
				Default = Credentials.OrderBy(other => other.CredentialsId?.Value ?? long.MaxValue).FirstOrDefault();
			}
		}

		[ViewModelEventInitializer]
		static void ViewModelEventInitializer()
		{
			AppViewModel.Current.Loading.Subscribe(Current.RejectChanges);
			CredentialsViewModel.AllCredentials.Changed.Subscribe((sender, e) =>
			{
				if (!Current.IsChanged)
				{
					Current.RejectChanges();
				}
			});
		}
	}
}
