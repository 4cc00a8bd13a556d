using DevExpress.Xpf.Core;

namespace QuabeNix.DevEx
{
	/// <summary>The tab control of the program's pages.</summary>
	public class AATabControl : DXTabControl
	{
	}
}
