// Stand-in for DevExpress WPF controls: the check box editor, built on WPF's CheckBox.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Markup;

namespace DevExpress.Xpf.Editors
{
	/// <summary>A check box editor; its <see cref="BaseEdit.EditValue"/> is <see cref="IsChecked"/>.</summary>
	[ContentProperty("Content")]
	public class CheckEdit : BaseEdit
	{
		/// <summary>Identifies <see cref="IsChecked"/>.</summary>
		public static readonly DependencyProperty IsCheckedProperty = DependencyProperty.Register(
			"IsChecked",
			typeof(bool?),
			typeof(CheckEdit),
			new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnIsCheckedChanged));

		/// <summary>Identifies <see cref="Content"/>.</summary>
		public static readonly DependencyProperty ContentProperty = DependencyProperty.Register(
			"Content",
			typeof(object),
			typeof(CheckEdit),
			new FrameworkPropertyMetadata(null));

		/// <summary>Creates the editor.</summary>
		public CheckEdit()
		{
			var checkBox = new CheckBox();
			checkBox.SetBinding(ToggleButton.IsCheckedProperty, new Binding("IsChecked") { Source = this, Mode = BindingMode.TwoWay });
			checkBox.SetBinding(ContentControl.ContentProperty, new Binding("Content") { Source = this });
			SetEditor(checkBox, checkBox);
		}

		/// <summary>Whether the box is checked (null: undetermined).</summary>
		public bool? IsChecked
		{
			get { return (bool?) GetValue(IsCheckedProperty); }
			set { SetValue(IsCheckedProperty, value); }
		}

		/// <summary>The caption beside the box.</summary>
		public object Content
		{
			get { return GetValue(ContentProperty); }
			set { SetValue(ContentProperty, value); }
		}

		internal override void ShowEditValue(object editValue)
		{
			Sync(() => IsChecked = editValue as bool?);
		}

		private static void OnIsCheckedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var edit = (CheckEdit) d;
			edit.Sync(() => edit.PostEditValue(e.NewValue));
		}
	}
}
