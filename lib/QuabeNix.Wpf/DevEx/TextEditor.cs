using DevExpress.Xpf.Editors;

namespace QuabeNix.DevEx
{
	/// <summary>The text editor of the program's forms.</summary>
	public class TextEditor : TextEdit
	{
	}
}
