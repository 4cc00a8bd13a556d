using System;

namespace QuabeNix.Issues
{
	/// <summary>Something the user can do about an error in the diagnose window: a button's name and what it does with the error.</summary>
	public sealed class DiagnoseAction
	{
		/// <summary>Names the action and what it does.</summary>
		public DiagnoseAction([NotNull] string name, [NotNull] Action<Error> action)
		{
			Name = name;
			Action = action;
		}

		/// <summary>The button's name.</summary>
		[NotNull]
		public string Name { get; }

		/// <summary>What the action does with the error.</summary>
		[NotNull]
		public Action<Error> Action { get; }
	}
}
