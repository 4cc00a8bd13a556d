using System.Linq;

namespace QuabeNix.Authentication
{
	/// <summary>The default credentials, as bindings see them: <see cref="Current"/> changes when the saved credentials are read again.</summary>
	public sealed class DefaultCredentialsViewModel : NotifyObject
	{
		internal DefaultCredentialsViewModel()
		{
		}

		/// <summary>The saved default credentials; when none are saved, those of the user running the program.</summary>
		[NotNull]
		public CredentialsViewModel Current
		{
			get
			{
				var model = Credentials.OpenDefault();
				return CredentialsViewModel.Get(model.Id) ?? new CredentialsViewModel(model);
			}
		}

		/// <summary>Publishes that the default may have changed.</summary>
		internal void NotifyChanged()
		{
			NotifyPropertyChanged(nameof(Current));
		}
	}
}
