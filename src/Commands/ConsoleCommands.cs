/*
 * Routed UI commands for the console, each a static readonly field built by
 * GeneralCommands.NewCommand from this class's type, the field's own name and an optional key
 * gesture. Because they are static, every window and binding that uses a command shares the same
 * instance, so handlers elsewhere attach to these exact objects. Only a few commands pass a
 * gesture; the rest pass null.
 */
using QuabeNix;
using QuabeNix.Commands;
using System.Windows.Input;
using static System.Windows.Input.ModifierKeys;

namespace QuabeNix.QuaneVik.Commands;
/// <summary>
/// Holds only command fields, with no instance members; adding a command means one more field
/// following the same NewCommand pattern, with nameof keeping the name and field in step.
/// </summary>
internal sealed class ConsoleCommands
{
	[NotNull] public static readonly RoutedUICommand Abort = GeneralCommands.NewCommand(typeof(ConsoleCommands), nameof(Abort), null);
	[NotNull] public static readonly RoutedUICommand AddItem = GeneralCommands.NewCommand(typeof(ConsoleCommands), nameof(AddItem), null);
	[NotNull] public static readonly RoutedUICommand AddLinkActiveDirectory = GeneralCommands.NewCommand(typeof(ConsoleCommands), nameof(AddLinkActiveDirectory), null);
	[NotNull] public static readonly RoutedUICommand AddLinkZALVOTOInventory = GeneralCommands.NewCommand(typeof(ConsoleCommands), nameof(AddLinkZALVOTOInventory), null);
	[NotNull] public static readonly RoutedUICommand AddLinkSpiceworksGroup = GeneralCommands.NewCommand(typeof(ConsoleCommands), nameof(AddLinkSpiceworksGroup), null);
	[NotNull] public static readonly RoutedUICommand AddLinkTargetList = GeneralCommands.NewCommand(typeof(ConsoleCommands), nameof(AddLinkTargetList), null);
	[NotNull] public static readonly RoutedUICommand DownloadInstall = GeneralCommands.NewCommand(typeof(ConsoleCommands), nameof(DownloadInstall), null);
	[NotNull] public static readonly RoutedUICommand Edit = GeneralCommands.NewCommand(typeof(ConsoleCommands), nameof(Edit), null);
	/// <summary>
	/// Alt+Shift+E is the only gesture here that uses Alt.
	/// </summary>
	[NotNull] public static readonly RoutedUICommand EnableItem = GeneralCommands.NewCommand(typeof(ConsoleCommands), nameof(EnableItem), new KeyGesture(Key.E, Alt | Shift));
	[NotNull] public static readonly RoutedUICommand ImportActiveDirectory = GeneralCommands.NewCommand(typeof(ConsoleCommands), nameof(ImportActiveDirectory), null);
	[NotNull] public static readonly RoutedUICommand ImportFile = GeneralCommands.NewCommand(typeof(ConsoleCommands), nameof(ImportFile), null);
	[NotNull] public static readonly RoutedUICommand ImportZALVOTOInventory = GeneralCommands.NewCommand(typeof(ConsoleCommands), nameof(ImportZALVOTOInventory), null);
	[NotNull] public static readonly RoutedUICommand ImportSpiceworks = GeneralCommands.NewCommand(typeof(ConsoleCommands), nameof(ImportSpiceworks), null);
	[NotNull] public static readonly RoutedUICommand ImportTargetList = GeneralCommands.NewCommand(typeof(ConsoleCommands), nameof(ImportTargetList), null);
	[NotNull] public static readonly RoutedUICommand Maximize = GeneralCommands.NewCommand(typeof(ConsoleCommands), nameof(Maximize), null);
	[NotNull] public static readonly RoutedUICommand MaximizeRestore = GeneralCommands.NewCommand(typeof(ConsoleCommands), nameof(MaximizeRestore), null);
	[NotNull] public static readonly RoutedUICommand Minimize = GeneralCommands.NewCommand(typeof(ConsoleCommands), nameof(Minimize), null);
	/// <summary>
	/// Ctrl+Shift+F; gestures must stay distinct within the class or two commands would compete for
	/// the same keys.
	/// </summary>
	[NotNull] public static readonly RoutedUICommand NewFolder = GeneralCommands.NewCommand(typeof(ConsoleCommands), nameof(NewFolder), new KeyGesture(Key.F, Control | Shift));
	/// <summary>
	/// Ctrl+N, the plain-Control counterpart to the Control+Shift gestures for folders and target
	/// lists.
	/// </summary>
	[NotNull] public static readonly RoutedUICommand NewPackage = GeneralCommands.NewCommand(typeof(ConsoleCommands), nameof(NewPackage), new KeyGesture(Key.N, Control));
	[NotNull] public static readonly RoutedUICommand NewNestedPackage = GeneralCommands.NewCommand(typeof(ConsoleCommands), nameof(NewNestedPackage), null);
	[NotNull] public static readonly RoutedUICommand NewPackageStep = GeneralCommands.NewCommand(typeof(ConsoleCommands), nameof(NewPackageStep), null);
	/// <summary>
	/// Ctrl+Shift+T.
	/// </summary>
	[NotNull] public static readonly RoutedUICommand NewTargetList = GeneralCommands.NewCommand(typeof(ConsoleCommands), nameof(NewTargetList), new KeyGesture(Key.T, Control | Shift));
	[NotNull] public static readonly RoutedUICommand OpenBackgroundServicePreferences = GeneralCommands.NewCommand(typeof(ConsoleCommands), nameof(OpenBackgroundServicePreferences), null);
	/// <summary>
	/// Ctrl+Shift+D pairs with Ctrl+D for StartDeployment: Shift opens the status view instead of
	/// starting a deployment.
	/// </summary>
	[NotNull] public static readonly RoutedUICommand OpenDeploymentStatus = GeneralCommands.NewCommand(typeof(ConsoleCommands), nameof(OpenDeploymentStatus), new KeyGesture(Key.D, Control | Shift));
	[NotNull] public static readonly RoutedUICommand OpenPackage = GeneralCommands.NewCommand(typeof(ConsoleCommands), nameof(OpenPackage), null);
	/// <summary>
	/// Ctrl+R redeploys; adding Shift (RedeployToFailed) is the narrower variant.
	/// </summary>
	[NotNull] public static readonly RoutedUICommand Redeploy = GeneralCommands.NewCommand(typeof(ConsoleCommands), nameof(Redeploy), new KeyGesture(Key.R, Control));
	/// <summary>
	/// Ctrl+Shift+R.
	/// </summary>
	[NotNull] public static readonly RoutedUICommand RedeployToFailed = GeneralCommands.NewCommand(typeof(ConsoleCommands), nameof(RedeployToFailed), new KeyGesture(Key.R, Control | Shift));
	[NotNull] public static readonly RoutedUICommand Restore = GeneralCommands.NewCommand(typeof(ConsoleCommands), nameof(Restore), null);
	[NotNull] public static readonly RoutedUICommand SetDeploymentUser = GeneralCommands.NewCommand(typeof(ConsoleCommands), nameof(SetDeploymentUser), null);
	/// <summary>
	/// Ctrl+D.
	/// </summary>
	[NotNull] public static readonly RoutedUICommand StartDeployment = GeneralCommands.NewCommand(typeof(ConsoleCommands), nameof(StartDeployment), new KeyGesture(Key.D, Control));
	[NotNull] public static readonly RoutedUICommand StartServer = GeneralCommands.NewCommand(typeof(ConsoleCommands), nameof(StartServer), null);
	[NotNull] public static readonly RoutedUICommand StopServer = GeneralCommands.NewCommand(typeof(ConsoleCommands), nameof(StopServer), null);
	/// <summary>
	/// WizardBack and WizardNext pass no gesture, like most of the commands here.
	/// </summary>
	[NotNull] public static readonly RoutedUICommand WizardBack = GeneralCommands.NewCommand(typeof(ConsoleCommands), nameof(WizardBack), null);
	[NotNull] public static readonly RoutedUICommand WizardNext = GeneralCommands.NewCommand(typeof(ConsoleCommands), nameof(WizardNext), null);


}
