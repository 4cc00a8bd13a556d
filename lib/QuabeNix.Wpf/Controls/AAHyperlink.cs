using System.Windows.Documents;

namespace QuabeNix.Controls
{
	/// <summary>The program's hyperlink: runs its command or click handler.</summary>
	public class AAHyperlink : Hyperlink
	{
	}
}
