using System;

namespace QuabeNix.QuaneVik
{
	/// <summary>The view model of a computer waiting in the retry queue to be deployed a package again.</summary>
	public sealed class RetryQueuePackageViewModel : NotifyObject
	{
		[NotNull]
		RetryQueueComputer _model;

		/// <summary>Shows the computer.</summary>
		internal RetryQueuePackageViewModel([NotNull] RetryQueueComputer model)
		{
			_model = model;
		}

		/// <summary>The computer in the queue.</summary>
		[NotNull]
		public RetryQueueComputer Model => _model;

		/// <summary>The computer's name.</summary>
		[NotNull]
		public string ComputerName => _model.ComputerName;

		/// <summary>The package to deploy again, or null when it no longer exists.</summary>
		[CanBeNull]
		public PackageViewModel Package => PackageViewModel.Get(_model.PackageId);

		/// <summary>When the computer is tried next.</summary>
		public DateTime NextTry => _model.NextTry;

		/// <summary>How long it has waited in the queue.</summary>
		public TimeSpan TimeElapsed => DateTime.Now - _model.Added;

		/// <summary>How many more times it is tried.</summary>
		public int RemainingTries => _model.RemainingTries;

		/// <summary>Shows the computer as read again.</summary>
		internal void Reset([NotNull] RetryQueueComputer model)
		{
			_model = model;
			NotifyAllPropertiesChanged();
		}
	}
}
