using System;

namespace QuabeNix.QuaneVik
{
	/// <summary>The view model of a step's result on a computer of a deployment.</summary>
	public sealed class DeploymentComputerStepViewModel : NotifyObject
	{
		[NotNull]
		DeploymentComputerStep _model;

		/// <summary>Shows the step's result.</summary>
		internal DeploymentComputerStepViewModel([NotNull] DeploymentComputerStep model)
		{
			_model = model;
		}

		/// <summary>The step's result.</summary>
		[NotNull]
		public DeploymentComputerStep Model => _model;

		/// <summary>The step's place in the package and title, e.g. "1: Install".</summary>
		[NotNull]
		public string Title => _model.Order + ": " + _model.Title;

		/// <summary>Where the step stands.</summary>
		public DeploymentStatus Status => _model.Status;

		/// <summary>Why it failed; empty when it didn't.</summary>
		[NotNull]
		public Error Error => _model.Error;

		/// <summary>The name of the file of the step's output; empty when it wrote none.</summary>
		[NotNull]
		public string OutputFile => _model.OutputFile;

		/// <summary>How long the step ran; null before it started.</summary>
		public TimeSpan? RunTime => _model.Started == null ? null : (_model.Finished ?? DateTime.Now) - _model.Started.Value;

		/// <summary>Shows the step's result as read again.</summary>
		internal void Reset([NotNull] DeploymentComputerStep model)
		{
			_model = model;
			NotifyAllPropertiesChanged();
		}
	}
}
