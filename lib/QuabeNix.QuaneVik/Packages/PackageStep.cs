using QuabeNix.Data;
using QuabeNix.Remote.Agent;

namespace QuabeNix.QuaneVik.Packages
{
	/// <summary>
	/// A step of a package, run in order on each target. Its public read-write properties are its fields: they are saved,
	/// copied and exported as its transfer form (a subclass needs a parameterless constructor).
	/// </summary>
	public abstract class PackageStep
	{
		/// <summary>Creates a step with its default title.</summary>
		protected PackageStep([NotNull] string title)
		{
			Title = title;
		}

		/// <summary>The step's id; null until it is saved with its package.</summary>
		[CanBeNull]
		public PackageStepId Id { get; internal set; }

		/// <summary>The step's title.</summary>
		[NotNull]
		public string Title { get; set; }

		/// <summary>Whether the step runs; a disabled step is skipped.</summary>
		public bool IsEnabled { get; set; } = true;

		/// <summary>Whether the deployment goes on to the next step when this one fails.</summary>
		public bool ContinueOnError { get; set; }

		/// <summary>The account the step runs as; null for the package's.</summary>
		[CanBeNull]
		public RunAsUser? RunAs { get; set; }

		/// <summary>The condition on the target's version of Windows; null to run on every version.</summary>
		[CanBeNull]
		public OperatingSystemVersion? OperatingSystemVersion { get; set; }

		/// <summary>Reads a step from its transfer form (e.g. copied to the clipboard).</summary>
		[NotNull]
		public static PackageStep Import([NotNull] Transfer transfer)
		{
			return TransferObject.Import<PackageStep>(transfer);
		}

		/// <summary>Writes the step's type and fields.</summary>
		[NotNull]
		public Transfer ToTransfer()
		{
			return TransferObject.ToTransfer(this);
		}

		/// <summary>Returns a new, unsaved step with the same fields.</summary>
		[NotNull]
		public PackageStep Duplicate()
		{
			return Import(ToTransfer());
		}
	}
}
