/*
 * Describes the message step type. It gives the caption, editor, icon, view model type, sort order
 * 1 and the User group. CreateViewModel pairs the given package with a new, empty MessageStep each
 * time it is called.
 */
using System;
using System.Windows.Media;
using QuabeNix.QuaneVik.Commands;
using QuaneVik.Remote;

namespace QuabeNix.QuaneVik.Packages.Steps
{
	[StepTypeInfo]
	internal sealed class MessageStepTypeInfo : StepTypeInfo
	{
		public override string Caption
		{
			get { return "_Message"; }
		}

		public override Type EditorType
		{
			get { return typeof(MessageStepEditor); }
		}

		public override ImageSource Icon
		{
			get { return ApplicationIcons.MessageStep; }
		}

		public override Type ViewModelType
		{
			get { return typeof(MessageStepViewModel); }
		}

		public override int SortOrder
		{
			// Sort order 1 here, against 4 for file copy; the two types also sit in different
			// groups.
			get { return 1; }
		}

		public override PackageStepGroup Group
		{
			get { return PackageStepGroup.User; }
		}

		public override PackageStepViewModel CreateViewModel(PackageViewModel package)
		{
			return new MessageStepViewModel(package, new MessageStep());
		}
	}
}
