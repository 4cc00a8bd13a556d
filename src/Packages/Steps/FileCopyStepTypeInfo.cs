/*
 * Describes the file-copy step type. It gives the caption, editor, icon, view model type, sort
 * order 4 and the Install group. CreateViewModel pairs the given package with a new, empty
 * FileCopyStep each time it is called.
 */
using System;
using System.Windows.Media;
using QuabeNix.QuaneVik.Commands;
using QuaneVik.Remote;

namespace QuabeNix.QuaneVik.Packages.Steps
{
	[StepTypeInfo]
	internal sealed class FileCopyStepTypeInfo : StepTypeInfo
	{
		public override string Caption
		{
			// In WPF captions the underscore marks the following letter as the access key.
			get { return "_File Copy"; }
		}

		public override Type EditorType
		{
			get { return typeof(FileCopyStepEditor); }
		}

		public override ImageSource Icon
		{
			get { return ApplicationIcons.FileCopyStep; }
		}

		public override Type ViewModelType
		{
			get { return typeof(FileCopyStepViewModel); }
		}

		public override int SortOrder
		{
			get { return 4; }
		}

		public override PackageStepGroup Group
		{
			get { return PackageStepGroup.Install; }
		}

		public override PackageStepViewModel CreateViewModel(PackageViewModel package)
		{
			return new FileCopyStepViewModel(package, new FileCopyStep());
		}
	}
}
