namespace QuabeNix.QuaneVik.Packages.Steps
{
    using System.Windows;
    using System.Windows.Controls;

    partial class InstallStepEditor
    {
    }
}
