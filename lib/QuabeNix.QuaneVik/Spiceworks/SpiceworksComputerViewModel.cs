using QuabeNix.Spiceworks;

namespace QuabeNix.QuaneVik.Spiceworks
{
	/// <summary>A Spiceworks computer as lists show it.</summary>
	public sealed class SpiceworksComputerViewModel
	{
		[NotNull]
		readonly SpiceworksComputer _model;

		/// <summary>Shows the computer.</summary>
		public SpiceworksComputerViewModel([NotNull] SpiceworksComputer model)
		{
			_model = model;
		}

		/// <summary>The computer's id on the server.</summary>
		public int ComputerId => _model.Id;

		/// <summary>The computer's name.</summary>
		[NotNull]
		public string Name => _model.Name;

		/// <summary>The computer's host name, by which it becomes a target.</summary>
		[NotNull]
		public string HostName => _model.HostName;
	}
}
