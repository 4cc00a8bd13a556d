using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace QuabeNix.Remote.Agent
{
	/// <summary>Chooses the account that a deployment's steps run as on the target computers.</summary>
	public class RunAsEditor : ComboBox
	{
		/// <summary>The chosen account; bound both ways by default.</summary>
		[NotNull]
		public static readonly DependencyProperty EditValueProperty = DependencyProperty.Register(nameof(EditValue), typeof(RunAsUser), typeof(RunAsEditor),
			new FrameworkPropertyMetadata(RunAsUser.DeployUser, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

		/// <summary>Lists the accounts by name, the chosen one selected.</summary>
		public RunAsEditor()
		{
			ItemsSource = new Dictionary<RunAsUser, string>
			{
				{ RunAsUser.DeployUser, "Deploy User" },
				{ RunAsUser.DeployUserInteractive, "Deploy User (Interactive)" },
				{ RunAsUser.LocalSystem, "Local System" },
				{ RunAsUser.LoggedOnUser, "Logged on User" },
			};
			DisplayMemberPath = "Value";
			SelectedValuePath = "Key";
			SetBinding(SelectedValueProperty, new Binding(nameof(EditValue)) { Source = this, Mode = BindingMode.TwoWay });
		}

		/// <summary>The chosen account.</summary>
		public RunAsUser EditValue
		{
			get => (RunAsUser)GetValue(EditValueProperty);
			set => SetValue(EditValueProperty, value);
		}
	}
}
