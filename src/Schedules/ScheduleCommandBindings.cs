using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using QuabeNix.Commands;
using QuabeNix.License;

namespace QuabeNix.QuaneVik.Schedules
{
	/// <summary>
	/// Handles the schedule commands wherever they are raised: in any window, <see cref="ScheduleCommands"/> (a schedule is a Pro
	/// feature: in Free mode they can't run, but a saved schedule can still be started; a saved schedule whose packages are chosen is saved); in a schedule list, Delete, Duplicate and Paste (on a package's page, its schedules are deleted
	/// or detached, and pasted schedules are attached to the package).
	/// </summary>
	internal static class ScheduleCommandBindings
	{
		[ViewModelEventInitializer]
		private static void ViewModelEventInitializer()
		{
			CommandManager.RegisterClassCommandBinding(typeof(Window), new AACommandBinding(ScheduleCommands.NewSchedule, NewSchedule_Executed, ProMode_CanExecute));
			CommandManager.RegisterClassCommandBinding(typeof(Window), new AACommandBinding(ScheduleCommands.AttachSchedule, AttachSchedule_Executed, AttachSchedule_CanExecute));
			CommandManager.RegisterClassCommandBinding(typeof(Window), new AACommandBinding(ScheduleCommands.DetachSchedule, DetachSchedule_Executed, DetachSchedule_CanExecute));
			CommandManager.RegisterClassCommandBinding(typeof(Window), new AACommandBinding(ScheduleCommands.AttachPackages, AttachPackages_Executed, AttachPackages_CanExecute));
			CommandManager.RegisterClassCommandBinding(typeof(Window), new AACommandBinding(ScheduleCommands.StartSchedule, StartSchedule_Executed, StartSchedule_CanExecute));
			CommandManager.RegisterClassCommandBinding(typeof(ScheduleList), new AACommandBinding(ApplicationCommands.Delete, Delete_Executed, Delete_CanExecute));
			CommandManager.RegisterClassCommandBinding(typeof(ScheduleList), new AACommandBinding(ApplicationCommands.Paste, Paste_Executed, Paste_CanExecute));
			CommandManager.RegisterClassCommandBinding(typeof(ScheduleList), new AACommandBinding(AACommands.Duplicate, Duplicate_Executed, Duplicate_CanExecute));
		}

		/// <summary>The package of the page the command was raised on (the data context there), or null.</summary>
		[CanBeNull]
		private static PackageViewModel GetPackage([NotNull] ExecutedRoutedEventArgs e)
		{
			return (e.OriginalSource as FrameworkElement)?.DataContext as PackageViewModel;
		}

		[NotNull]
		private static List<ScheduleViewModel> GetSchedules([CanBeNull] object parameter)
		{
			return (parameter as IEnumerable<ScheduleViewModel>)?.ToList() ?? new List<ScheduleViewModel>();
		}

		private static void Run([NotNull] Action action)
		{
			try
			{
				Prompt.ShowWaitPointer();
				action();
			}
			catch (Exception ex)
			{
				Prompt.Warning(ex);
			}
		}

		private static void ProMode_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = ProductLicenseViewModel.Current.IsNotFreeMode;
		}

		private static void NewSchedule_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			var package = e.Parameter as PackageViewModel ?? GetPackage(e);
			Run(() => ScheduleViewModel.CommandHandlers.CreateSchedule(package?.Id == null ? new PackageViewModel[0] : new[] { package }));
		}

		private static void AttachSchedule_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = ProductLicenseViewModel.Current.IsNotFreeMode && (e.Parameter as PackageViewModel)?.Id != null;
		}

		private static void AttachSchedule_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			Run(() => ScheduleViewModel.CommandHandlers.PromptAttachSchedules((PackageViewModel)e.Parameter));
		}

		private static void DetachSchedule_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = GetSchedules(e.Parameter).Any() && (e.OriginalSource as FrameworkElement)?.DataContext is PackageViewModel;
		}

		private static void DetachSchedule_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			Run(() => GetPackage(e)?.DetachSchedules(GetSchedules(e.Parameter)));
		}

		private static void AttachPackages_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = ProductLicenseViewModel.Current.IsNotFreeMode && e.Parameter is ScheduleViewModel;
		}

		private static void AttachPackages_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			var schedule = (ScheduleViewModel)e.Parameter;
			Run(() =>
			{
				schedule.PromptAttachPackages();
				if (!schedule.IsNew && ScheduleViewModel.Get(schedule.Id) == schedule)
				{
					schedule.AcceptChanges();
				}
			});
		}

		private static void StartSchedule_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = e.Parameter is ScheduleViewModel schedule && schedule.Commands.StartSchedule.CanExecute();
		}

		private static void StartSchedule_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			Run(() => ((ScheduleViewModel)e.Parameter).Commands.StartSchedule.Execute());
		}

		private static void Delete_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = ((ScheduleList)sender).SelectedSchedules.Any();
		}

		private static void Delete_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			var list = (ScheduleList)sender;
			var schedules = list.SelectedSchedules.ToList();
			if (list.DataContext is PackageViewModel package)
			{
				Run(() => ScheduleViewModel.CommandHandlers.DeleteOrDetachSchedules(schedules, package));
			}
			else
			{
				Run(() => ScheduleViewModel.CommandHandlers.DeleteSchedules(schedules));
			}
		}

		private static void Duplicate_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.Handled = ((ScheduleList)sender).SelectedSchedules.Any();
			e.CanExecute = e.Handled && ProductLicenseViewModel.Current.IsNotFreeMode;
		}

		private static void Duplicate_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			var schedules = ((ScheduleList)sender).SelectedSchedules.ToList();
			Run(() => ScheduleViewModel.CommandHandlers.DuplicateSchedules(schedules));
		}

		private static void Paste_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = ((ScheduleList)sender).DataContext is PackageViewModel && Clipboard.ContainsData(typeof(ScheduleId[]).FullName);
		}

		private static void Paste_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			var package = (PackageViewModel)((ScheduleList)sender).DataContext;
			Run(() => ScheduleViewModel.CommandHandlers.PasteSchedules(Clipboard.GetDataObject(), package));
		}
	}
}
