namespace QuabeNix.QuaneVik.SchemaCore
{
	/// <summary>The view model of retry queue settings (a deployment's, or the preferences' offline policy).</summary>
	public sealed class RetryQueueSettingsViewModel : NotifyObject
	{
		/// <summary>Shows the settings.</summary>
		public RetryQueueSettingsViewModel([NotNull] RetryQueueSettings model)
		{
			Model = model;
		}

		/// <summary>The settings.</summary>
		[NotNull]
		public RetryQueueSettings Model { get; }

		/// <summary>Whether offline computers are put in the retry queue.</summary>
		public bool IsEnabled
		{
			get => Model.IsEnabled;
			set
			{
				Model.IsEnabled = value;
				NotifyPropertyChanged(nameof(IsEnabled));
			}
		}

		/// <summary>The minutes between two tries.</summary>
		public int RetryInterval
		{
			get => Model.RetryInterval;
			set
			{
				Model.RetryInterval = value.MakeInRange(0, 10080);
				NotifyPropertyChanged(nameof(RetryInterval));
			}
		}

		/// <summary>How many times a computer is tried again.</summary>
		public int RetryCount
		{
			get => Model.RetryCount;
			set
			{
				Model.RetryCount = value.MakeInRange(0, 1000);
				NotifyPropertyChanged(nameof(RetryCount));
			}
		}
	}
}
