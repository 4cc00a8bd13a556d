// Stand-in for DevExpress WPF controls: the three-state boolean of column options.
namespace DevExpress.Utils
{
	/// <summary>A boolean option that may be left to its default.</summary>
	public enum DefaultBoolean
	{
		/// <summary>The control's default.</summary>
		Default,

		/// <summary>Enabled.</summary>
		True,

		/// <summary>Disabled.</summary>
		False
	}
}
