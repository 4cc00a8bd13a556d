// Stand-in for DevExpress WPF controls: the combo box editor, built on WPF's ComboBox.
namespace DevExpress.Xpf.Editors
{
	/// <summary>A drop-down list editor.</summary>
	public class ComboBoxEdit : LookUpEditBase
	{
	}
}
