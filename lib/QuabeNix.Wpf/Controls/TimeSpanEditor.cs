using System.Windows.Controls;

namespace QuabeNix.Controls
{
	/// <summary>Where the user types a time span (e.g. 01:30:00).</summary>
	public class TimeSpanEditor : TextBox
	{
	}
}
