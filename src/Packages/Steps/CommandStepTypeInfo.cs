/*
 * Describes the command step kind: its caption, icon, sort position, Install group, and the editor
 * and view model types used for it. CreateViewModel builds a step for a package.
 */
using System;
using System.Windows.Media;
using QuabeNix.QuaneVik.Commands;

namespace QuabeNix.QuaneVik.Packages.Steps
{
	[StepTypeInfo]
	internal sealed class CommandStepTypeInfo : StepTypeInfo
	{
		public override string Caption
		{
			get { return "_Command"; }
		}

		public override Type EditorType
		{
			get { return typeof(CommandStepEditor); }
		}

		public override ImageSource Icon
		{
			get { return ApplicationIcons.CommandStep; }
		}

		public override Type ViewModelType
		{
			get { return typeof(CommandStepViewModel); }
		}

		public override int SortOrder
		{
			get { return 2; }
		}

		public override PackageStepGroup Group
		{
			get { return PackageStepGroup.Install; }
		}

		public override PackageStepViewModel CreateViewModel(PackageViewModel package)
		{
			// Each call wraps a new, empty CommandStep in a view model bound to the given package.
			return new CommandStepViewModel(package, new CommandStep());
		}
	}
}
