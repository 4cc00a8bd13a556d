namespace QuabeNix.QuaneVik.Packages
{
	/// <summary>The view model of an operating-system-version condition: the versions it names.</summary>
	public class OperatingSystemVersionViewModel : NotifyObject
	{
		/// <summary>Identifies <see cref="Value"/>.</summary>
		[NotNull]
		public static readonly NotifyProperty<OperatingSystemVersionViewModel, OperatingSystemVersion?> ValueProperty = new NotifyProperty<OperatingSystemVersionViewModel, OperatingSystemVersion?>("Value");

		/// <summary>The versions named; null when none is.</summary>
		[CanBeNull]
		public OperatingSystemVersion? Value
		{
			get => GetValue(ValueProperty);
			set => SetValue(ValueProperty, value);
		}
	}
}
