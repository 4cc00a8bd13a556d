// Stand-in for DevExpress WPF controls: the button editor, a text editor built on WPF's TextBox.
namespace DevExpress.Xpf.Editors
{
	/// <summary>A text editor (the stand-in shows no extra buttons).</summary>
	public class ButtonEdit : TextEdit
	{
	}
}
