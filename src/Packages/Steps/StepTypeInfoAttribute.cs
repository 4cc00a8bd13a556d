namespace QuabeNix.QuaneVik.Packages.Steps {
    using System;

    /// <summary>
    ///     Represents an attribute to notate a class that formats packages steps.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    [MeansImplicitUse]
    internal sealed class StepTypeInfoAttribute : Attribute {}
}
