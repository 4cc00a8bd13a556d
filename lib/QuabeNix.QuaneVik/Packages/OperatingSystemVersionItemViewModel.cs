namespace QuabeNix.QuaneVik.Packages
{
	/// <summary>One version of Windows in the condition editor's list, checked when the condition names it.</summary>
	public sealed class OperatingSystemVersionItemViewModel : NotifyObject
	{
		bool _isChecked;

		/// <summary>Shows the version.</summary>
		public OperatingSystemVersionItemViewModel(OperatingSystemVersion version, [NotNull] string name)
		{
			Version = version;
			Name = name;
		}

		/// <summary>The version.</summary>
		public OperatingSystemVersion Version { get; }

		/// <summary>The version's name, e.g. "Windows 10".</summary>
		[NotNull]
		public string Name { get; }

		/// <summary>Whether the condition names the version.</summary>
		public bool IsChecked
		{
			get => _isChecked;
			set
			{
				if (_isChecked != value)
				{
					_isChecked = value;
					NotifyPropertyChanged(nameof(IsChecked));
				}
			}
		}
	}
}
