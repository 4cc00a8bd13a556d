using System;
using System.Collections.Generic;

namespace QuabeNix.Issues
{
	/// <summary>Asks the program for the actions the diagnose window offers for an error.</summary>
	public sealed class DiagnoseWindowGetActionsArgs : EventArgs
	{
		[NotNull]
		readonly List<DiagnoseAction> _actions = new List<DiagnoseAction>();

		/// <summary>Asks for the actions of the error.</summary>
		public DiagnoseWindowGetActionsArgs([NotNull] Error error)
		{
			Error = error;
		}

		/// <summary>The error shown.</summary>
		[NotNull]
		public Error Error { get; }

		/// <summary>The actions added, in order.</summary>
		[NotNull]
		public IReadOnlyList<DiagnoseAction> Actions => _actions;

		/// <summary>Offers the action for the error.</summary>
		public void AddAction([NotNull] DiagnoseAction action)
		{
			_actions.Add(action);
		}
	}
}
