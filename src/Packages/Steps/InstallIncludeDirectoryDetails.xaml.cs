namespace QuabeNix.QuaneVik.Packages.Steps
{
}
