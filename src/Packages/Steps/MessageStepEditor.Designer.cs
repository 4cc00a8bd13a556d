namespace QuabeNix.QuaneVik.Packages.Steps
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;
    using System.Windows.Media.Animation;

	/// <summary>
	/// Interaction logic for MessageStepEditor.xaml
	/// </summary>
    internal sealed partial class MessageStepEditor : IComponentConnector
    {
	}
}
