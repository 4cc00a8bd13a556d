using QuabeNix.QuaneVik.Targets;

namespace QuabeNix.QuaneVik
{
	/// <summary>The view model of a computer in a list of targets.</summary>
	public sealed class TargetComputerViewModel : TargetViewModel
	{
		[CanBeNull]
		DnsLookupViewModel _dnsLookup;

		/// <summary>Shows the computer.</summary>
		public TargetComputerViewModel([NotNull] TargetComputer model)
			: base(model)
		{
		}

		/// <summary>The computer.</summary>
		[NotNull]
		public new TargetComputer Model => (TargetComputer)base.Model;

		/// <summary>The computer's name.</summary>
		public override string Name => Model.Name;

		/// <summary>The computer's DNS status; null until a lookup starts.</summary>
		[CanBeNull]
		public DnsLookupViewModel DnsLookup
		{
			get => _dnsLookup;
			set
			{
				_dnsLookup = value;
				NotifyPropertyChanged(nameof(DnsLookup));
			}
		}
	}
}
