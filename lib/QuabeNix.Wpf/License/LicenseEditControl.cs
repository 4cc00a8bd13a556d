using System;
using System.Windows;
using System.Windows.Controls;
using QuabeNix.Controls;

namespace QuabeNix.License
{
	/// <summary>Takes a licence key and sends it to the licence server (<see cref="ProductLicense.Activate"/>), showing the server's answer.</summary>
	public sealed class LicenseEditControl : AAUserControl
	{
		[NotNull]
		readonly TextBox _key = new TextBox();

		[NotNull]
		readonly TextBlock _answer = new TextBlock { TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 8, 0, 0) };

		/// <summary>Makes the key box, its Activate button and the place of the answer.</summary>
		public LicenseEditControl()
		{
			var activate = new Button { Content = "Activate", MinWidth = 75, Margin = new Thickness(4, 0, 0, 0), IsEnabled = false };
			activate.Click += (sender, e) => Activate();
			_key.TextChanged += (sender, e) =>
			{
				activate.IsEnabled = Key.IsNotEmpty();
				_answer.Text = string.Empty;
			};

			var keyLine = new DockPanel();
			DockPanel.SetDock(activate, Dock.Right);
			keyLine.Children.Add(activate);
			keyLine.Children.Add(_key);

			var panel = new StackPanel();
			panel.Children.Add(new TextBlock { Text = "License key:", Margin = new Thickness(0, 0, 0, 4) });
			panel.Children.Add(keyLine);
			panel.Children.Add(_answer);
			Content = panel;
		}

		/// <summary>Whether nothing typed stops the user going on: no key, or a key the licence server accepted.</summary>
		public bool IsValid => Key.IsEmpty() || ProductLicense.Current.IsNotFreeMode;

		[NotNull]
		string Key => _key.Text.Trim();

		void Activate()
		{
			try
			{
				Prompt.ShowWaitPointer();
				ProductLicense.Current.Activate(Key);
				_answer.Text = "The license key was accepted: " + ProductLicense.Current.ModeText + ".";
			}
			catch (Exception x)
			{
				_answer.Text = x.Message;
			}
		}
	}
}
