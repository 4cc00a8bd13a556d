/*
 * Code-behind for the message step editor; it only loads the XAML content.
 */
using System.Windows;
using QuabeNix.Controls;

namespace QuabeNix.QuaneVik.Packages.Steps
{
	internal sealed partial class MessageStepEditor
	{
		public MessageStepEditor()
		{
			InitializeComponent();
		}

	}
}
