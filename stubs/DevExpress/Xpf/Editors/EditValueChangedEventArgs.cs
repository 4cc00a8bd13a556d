// Stand-in for DevExpress WPF controls: the data of BaseEdit.EditValueChanged.
using System;

namespace DevExpress.Xpf.Editors
{
	/// <summary>The data of <see cref="BaseEdit.EditValueChanged"/>.</summary>
	public class EditValueChangedEventArgs : EventArgs
	{
	}
}
