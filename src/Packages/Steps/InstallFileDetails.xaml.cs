namespace QuabeNix.QuaneVik.Packages.Steps
{
    using System.Windows;

    partial class InstallFileDetails
    {
    }
}
