// Stand-in for DevExpress WPF controls: the base of the editors, a Control hosting one WPF control.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using DevExpress.Xpf.Editors.Validation;

namespace DevExpress.Xpf.Editors
{
	/// <summary>An editor with an <see cref="EditValue"/>, shown through one inner WPF control.</summary>
	public abstract class BaseEdit : Control
	{
		/// <summary>Identifies <see cref="EditValue"/>.</summary>
		public static readonly DependencyProperty EditValueProperty = DependencyProperty.Register(
			"EditValue",
			typeof(object),
			typeof(BaseEdit),
			new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnEditValueChanged));

		private FrameworkElement _editor;
		private Control _focusTarget;
		private bool _updating;

		/// <summary>Creates the editor; focus given to it goes on to its inner control.</summary>
		protected BaseEdit()
		{
			IsTabStop = false;
		}

		/// <summary>The edited value.</summary>
		public object EditValue
		{
			get { return GetValue(EditValueProperty); }
			set { SetValue(EditValueProperty, value); }
		}

		/// <summary>Raised when <see cref="EditValue"/> changes.</summary>
		public event EventHandler<EditValueChangedEventArgs> EditValueChanged;

		/// <summary>Raised before a value entered by the user becomes the <see cref="EditValue"/>; an invalid value is not taken.</summary>
		public event EventHandler<ValidationEventArgs> Validate;

		/// <summary>Raised to let the text shown for a value be replaced.</summary>
		public event EventHandler<CustomDisplayTextEventArgs> CustomDisplayText;

		/// <summary>The inner control that takes the keyboard focus.</summary>
		internal Control FocusTarget
		{
			get { return _focusTarget; }
		}

		/// <inheritdoc />
		protected override int VisualChildrenCount
		{
			get { return _editor == null ? 0 : 1; }
		}

		/// <inheritdoc />
		protected override Visual GetVisualChild(int index)
		{
			return _editor;
		}

		/// <inheritdoc />
		protected override Size MeasureOverride(Size constraint)
		{
			_editor.Measure(constraint);
			return _editor.DesiredSize;
		}

		/// <inheritdoc />
		protected override Size ArrangeOverride(Size arrangeBounds)
		{
			_editor.Arrange(new Rect(arrangeBounds));
			return arrangeBounds;
		}

		/// <summary>Passes the keyboard focus on to the inner control.</summary>
		protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
		{
			base.OnGotKeyboardFocus(e);
			if (ReferenceEquals(e.NewFocus, this) && _focusTarget != null)
			{
				Keyboard.Focus(_focusTarget);
			}
		}

		/// <summary>Shows <paramref name="editor"/> as the editor's content; <paramref name="focusTarget"/> takes the focus.</summary>
		internal void SetEditor(FrameworkElement editor, Control focusTarget)
		{
			_editor = editor;
			_focusTarget = focusTarget;
			AddVisualChild(editor);
		}

		/// <summary>Validates a value entered by the user and, when valid, makes it the <see cref="EditValue"/>.</summary>
		internal bool PostEditValue(object value)
		{
			var e = new ValidationEventArgs(value);
			var handlers = Validate;
			if (handlers != null)
			{
				foreach (EventHandler<ValidationEventArgs> handler in handlers.GetInvocationList())
				{
					handler(this, e);
					if (e.Handled)
					{
						break;
					}
				}
			}

			ValidationDisplay.Show(this, e);
			if (e.IsValid)
			{
				EditValue = value;
			}

			return e.IsValid;
		}

		/// <summary>The text shown for <paramref name="value"/>: <paramref name="text"/> unless a CustomDisplayText handler replaces it.</summary>
		internal string GetDisplayText(object value, string text)
		{
			var e = new CustomDisplayTextEventArgs(value, text);
			CustomDisplayText?.Invoke(this, e);
			return e.Handled ? e.DisplayText : text;
		}

		/// <summary>Runs <paramref name="update"/> unless an update runs already, so that the value and the inner control don't set each other again.</summary>
		internal void Sync(Action update)
		{
			if (_updating)
			{
				return;
			}

			_updating = true;
			try
			{
				update();
			}
			finally
			{
				_updating = false;
			}
		}

		/// <summary>Brings the inner control up to a new <see cref="EditValue"/>.</summary>
		internal abstract void ShowEditValue(object editValue);

		private static void OnEditValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var edit = (BaseEdit) d;
			edit.ShowEditValue(e.NewValue);
			edit.EditValueChanged?.Invoke(edit, new EditValueChangedEventArgs());
		}
	}
}
