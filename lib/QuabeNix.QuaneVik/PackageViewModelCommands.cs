using System.Collections;
using System.Collections.Generic;
using System.Linq;
using QuabeNix.QuaneVik.Packages;

namespace QuabeNix.QuaneVik
{
	/// <summary>What can be done with a package's steps; each command takes the selected items, of which the steps of the package count.</summary>
	public sealed class PackageViewModelCommands
	{
		[NotNull]
		readonly PackageViewModel _package;

		/// <summary>Acts on the package's steps.</summary>
		internal PackageViewModelCommands([NotNull] PackageViewModel package)
		{
			_package = package;
			MoveSelectedStepUp = new ViewModelCommand(parameter => Move(parameter, -1), parameter => CanMove(parameter, -1));
			MoveSelectedStepDown = new ViewModelCommand(parameter => Move(parameter, 1), parameter => CanMove(parameter, 1));
		}

		/// <summary>Moves the selected steps one place up, when the first of them is not the first step.</summary>
		[NotNull]
		public ViewModelCommand MoveSelectedStepUp { get; }

		/// <summary>Moves the selected steps one place down, when the last of them is not the last step.</summary>
		[NotNull]
		public ViewModelCommand MoveSelectedStepDown { get; }

		bool CanMove([CanBeNull] object selection, int offset)
		{
			var steps = GetSelectedSteps(selection);
			if (steps.IsEmpty() || _package.IsReadOnly)
			{
				return false;
			}
			var index = _package.Steps.IndexOf(offset < 0 ? steps.First() : steps.Last()) + offset;
			return index >= 0 && index < _package.Steps.Count;
		}

		void Move([CanBeNull] object selection, int offset)
		{
			var steps = GetSelectedSteps(selection);
			if (offset > 0)
			{
				steps.Reverse();
			}
			foreach (var step in steps)
			{
				var index = _package.Steps.IndexOf(step);
				_package.Steps.RemoveAt(index);
				_package.Steps.Insert(index + offset, step);
			}
		}

		[NotNull]
		List<PackageStepViewModel> GetSelectedSteps([CanBeNull] object selection)
		{
			return (selection as IEnumerable)?.OfType<PackageStepViewModel>().Where(_package.Steps.Contains).OrderBy(_package.Steps.IndexOf).ToList()
				?? new List<PackageStepViewModel>();
		}
	}
}
