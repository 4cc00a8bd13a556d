using System.Windows;
using System.Windows.Controls;
using QuabeNix.Controls;

namespace QuabeNix.Authentication
{
	/// <summary>The saved credentials, to choose one or to add new ones (user name and password).</summary>
	public sealed class AllCredentialsWindow : AADialog
	{
		[NotNull]
		readonly ListBox _list = new ListBox { ItemsSource = CredentialsViewModel.AllCredentials, DisplayMemberPath = nameof(CredentialsViewModel.UserName), Height = 160 };

		[NotNull]
		readonly TextBox _userNameBox = new TextBox();

		[NotNull]
		readonly PasswordBox _passwordBox = new PasswordBox();

		AllCredentialsWindow()
		{
			Title = "Credentials";
			Width = 360;
			SizeToContent = SizeToContent.Height;
			WindowStartupLocation = WindowStartupLocation.CenterOwner;
			var add = new Button { Content = "Add", HorizontalAlignment = HorizontalAlignment.Right, MinWidth = 75, Margin = new Thickness(0, 4, 0, 0) };
			add.Click += Add_Click;
			var panel = new StackPanel { Margin = new Thickness(10) };
			panel.Children.Add(_list);
			panel.Children.Add(new TextBlock { Text = @"User name (DOMAIN\User):", Margin = new Thickness(0, 8, 0, 2) });
			panel.Children.Add(_userNameBox);
			panel.Children.Add(new TextBlock { Text = "Password:", Margin = new Thickness(0, 4, 0, 2) });
			panel.Children.Add(_passwordBox);
			panel.Children.Add(add);
			Content = panel;
		}

		/// <summary>Lets the user choose credentials, starting from the given ones; returns the chosen ones, or null when cancelled.</summary>
		[CanBeNull]
		public static CredentialsViewModel SelectCredentials([CanBeNull] CredentialsViewModel selected)
		{
			var window = new AllCredentialsWindow { Owner = System.Windows.Application.Current.MainWindow };
			window._list.SelectedItem = selected;
			return window.ShowDialog() == true ? window._list.SelectedItem as CredentialsViewModel : null;
		}

		/// <summary>A choice is needed to accept the dialog.</summary>
		protected override bool OnCanSaveDialog()
		{
			return _list.SelectedItem != null;
		}

		void Add_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				var credentials = new CredentialsViewModel { UserName = _userNameBox.Text.Trim(), Password = _passwordBox.Password };
				if (credentials.UserName.IsEmpty())
				{
					Prompt.Warning("Enter the user name.");
					return;
				}
				credentials.AcceptChanges();
				_list.SelectedItem = CredentialsViewModel.Get(credentials.CredentialsId);
				_userNameBox.Clear();
				_passwordBox.Clear();
			}
			catch (System.Exception x)
			{
				Prompt.Warning(x);
			}
		}
	}
}
