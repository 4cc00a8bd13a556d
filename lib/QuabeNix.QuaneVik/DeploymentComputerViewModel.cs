using System;
using System.Linq;
using QuabeNix.QuaneVik.ServerConnection;

namespace QuabeNix.QuaneVik
{
	/// <summary>The view model of a computer of a deployment: its result and, read when first asked for, its steps' results.</summary>
	public sealed class DeploymentComputerViewModel : NotifyObject
	{
		/// <summary>
		/// Replaced by Reset each time the computer is read again.
		/// </summary>
		[NotNull]
		DeploymentComputer _model;

		/// <summary>
		/// Null until Steps is first read. Until then Reset does not read the steps.
		/// </summary>
		[CanBeNull]
		ViewModelList<DeploymentComputerStepViewModel> _steps;

		/// <summary>Shows the computer of the deployment.</summary>
		internal DeploymentComputerViewModel([NotNull] DeploymentViewModel deployment, [NotNull] DeploymentComputer model)
		{
			Deployment = deployment;
			_model = model;
		}

		/// <summary>The deployment.</summary>
		[NotNull]
		public DeploymentViewModel Deployment { get; }

		/// <summary>The computer and its result.</summary>
		[NotNull]
		public DeploymentComputer Model => _model;

		/// <summary>The computer's name.</summary>
		[NotNull]
		public string Name => _model.Name;

		/// <summary>Where the deployment to the computer stands.</summary>
		public DeploymentStatus Status => _model.Status;

		/// <summary>Why it failed; empty when it didn't.</summary>
		[NotNull]
		public Error Error => _model.Error;

		/// <summary>When the service started on the computer.</summary>
		public DateTime? Started => _model.Started;

		/// <summary>How long the deployment ran on the computer; null before it started.</summary>
		public TimeSpan? RunTime => Started == null ? null : (_model.Finished ?? DateTime.Now) - Started.Value;

		/// <summary>Whether the deployment to the computer is done, or can't be stopped from here (a shared deployment's).</summary>
		public bool IsFinished => _model.IsFinished || Deployment.Model.SharedDatabaseId != null;

		/// <summary>Whether it failed or was aborted.</summary>
		public bool IsFailed => _model.IsFailed;

		/// <summary>The results of the package's steps on the computer, in order.</summary>
		[NotNull]
		public ViewModelList<DeploymentComputerStepViewModel> Steps
		{
			// The first read of Steps queries the steps once; Reset keeps them current after that.
			get
			{
				if (_steps == null)
				{
					_steps = new ViewModelList<DeploymentComputerStepViewModel>();
					ResetSteps();
				}
				return _steps;
			}
		}

		/// <summary>Stops the deployment to the computer when it is not done.</summary>
		public void Abort()
		{
			_model.Abort();
			// The service is told using the deployment's id, since the view model has no id for
			// the computer.
			ServiceConnection.DeploymentChanged(_model.DeploymentId);
		}

		/// <summary>Shows the computer's result as read again.</summary>
		internal void Reset([NotNull] DeploymentComputer model)
		{
			// Existing step view models are kept and reset rather than rebuilt. Order is the only
			// key a step has.
			_model = model;
			if (_steps != null)
			{
				ResetSteps();
			}
			NotifyAllPropertiesChanged();
		}

		void ResetSteps()
		{
			var models = _model.OpenSteps();
			var steps = Assert.NotNull(_steps);
			// Steps whose Order no longer exists are removed. A step found in the read results is
			// reset; a new one is added.
			steps.RemoveWhere(item => models.All(model => model.Order != item.Model.Order));
			foreach (var model in models)
			{
				var step = steps.FirstOrDefault(item => item.Model.Order == model.Order);
				if (step == null)
				{
					steps.Add(new DeploymentComputerStepViewModel(model));
				}
				else
				{
					step.Reset(model);
				}
			}
		}
	}
}
