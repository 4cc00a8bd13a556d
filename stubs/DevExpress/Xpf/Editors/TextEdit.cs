// Stand-in for DevExpress WPF controls: the text editor, built on WPF's TextBox.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Editors
{
	/// <summary>A text editor; its <see cref="BaseEdit.EditValue"/> follows the text as it is typed.</summary>
	public class TextEdit : BaseEdit
	{
		/// <summary>Identifies <see cref="Text"/>.</summary>
		public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
			"Text",
			typeof(string),
			typeof(TextEdit),
			new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnTextChanged));

		private readonly TextBox _textBox;

		/// <summary>Creates the editor.</summary>
		public TextEdit()
		{
			_textBox = new TextBox();
			_textBox.TextChanged += (sender, e) => Text = _textBox.Text;
			SetEditor(CreateEditor(_textBox), _textBox);
		}

		/// <summary>The text in the editor.</summary>
		public string Text
		{
			get { return (string) GetValue(TextProperty); }
			set { SetValue(TextProperty, value); }
		}

		/// <summary>The element shown: the text box, or a panel around it.</summary>
		internal virtual FrameworkElement CreateEditor(TextBox textBox)
		{
			return textBox;
		}

		/// <summary>The edit value the text stands for.</summary>
		internal virtual object TextToEditValue(string text)
		{
			return text;
		}

		/// <summary>The text shown for an edit value.</summary>
		internal virtual string EditValueToText(object editValue)
		{
			return Convert.ToString(editValue, CultureInfo.CurrentCulture);
		}

		internal override void ShowEditValue(object editValue)
		{
			Sync(() => Text = EditValueToText(editValue));
		}

		private static void OnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var edit = (TextEdit) d;
			var text = (string) e.NewValue ?? string.Empty;
			if (edit._textBox.Text != text)
			{
				edit._textBox.Text = text;
			}

			edit.Sync(() => edit.PostEditValue(edit.TextToEditValue(text)));
		}
	}
}
