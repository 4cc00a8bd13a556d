using System;
using System.Linq;
using QuabeNix.QuaneVik.Schedules;
using QuabeNix.ScheduleTriggers;
using QuaneVik.BackgroundService;
using Xunit;

namespace QuabeNix.QuaneVik.Tests
{
	using Assert = Xunit.Assert;

	public class ScheduleTests : DatabaseTest
	{
		/// <summary>
		/// A fixed Now makes the next-run results deterministic.
		/// </summary>
		static readonly DateTime Now = new DateTime(2024, 3, 10, 12, 0, 0);

		[Fact]
		public void ScheduleWithTriggersTargetsAndTwoPackagesIsReloadedEqual()
		{
			var packages = new[] { "Runtime", "Browser" }.Select(NewPackage).ToList();
			var editing = new ScheduleViewModel(new Schedule("Nightly")).Clone();
			editing.ScheduleTriggers.Add(new OnceTriggerViewModel(new OnceTrigger { StartTime = Now }));
			editing.ScheduleTriggers.Add(new IntervalTriggerViewModel(new IntervalTrigger()) { StartTime = Now, Interval = TimeSpan.FromHours(6) });
			editing.Targets.Add(new TargetComputerViewModel(new TargetComputer("PC-01")));
			editing.AttachPackages(packages);
			editing.StopAfterSuccess = true;
			editing.AcceptChanges();
			Reload();

			var saved = ScheduleViewModel.Get(editing.Id);
			Assert.Equal(editing.Model.ToTransfer().ToJson(), saved.Model.ToTransfer().ToJson());
			Assert.Equal(packages, saved.Packages);
			Assert.Equal(new[] { "PC-01" }, saved.Targets.Select(item => item.Name));
			Assert.Equal(TimeSpan.FromHours(6), ((IntervalTriggerViewModel)saved.ScheduleTriggers[1]).Interval);
			// Attaching is visible from both sides: the schedule also appears among the package's
			// schedules.
			Assert.Contains(saved, packages[1].Schedules);
			Assert.False(saved.IsChanged);
		}

		[Theory]
		[InlineData("Once", "2024-03-10 18:00", "2024-03-10 18:00")]
		[InlineData("Once", "2024-03-10 09:00", null)]
		[InlineData("Interval", "2024-03-10 18:00", "2024-03-10 18:00")]
		[InlineData("Interval", "2024-03-09 09:00", "2024-03-10 13:00")]
		public void NextRunOfEachTimeTriggerFollowsItsRule(string kind, string start, string expected)
		{
			var startTime = DateTime.Parse(start);
			// For the 4-hour interval from 2024-03-09 09:00, runs fall at 13, 17, 21, 01, 05, 09
			// and 13 the next day, so 13:00 is the first after Now. A Once trigger in the past
			// gives no next run.
			ScheduleTrigger trigger = kind == "Once" ? new OnceTrigger { StartTime = startTime } : new IntervalTrigger { StartTime = startTime, IntervalMinutes = 4 * 60 };
			var schedule = new Schedule("Timed");
			schedule.Triggers.Add(trigger);

			Assert.Equal(expected == null ? (DateTime?)null : DateTime.Parse(expected), schedule.GetNextRun(Now));
		}

		[Fact]
		public void NoNextRunForADisabledScheduleOrAHeartbeatOnlyOne()
		{
			var disabled = new Schedule("Disabled") { IsEnabled = false };
			disabled.Triggers.Add(new OnceTrigger { StartTime = Now.AddHours(1) });
			var heartbeat = new Schedule("Heartbeat");
			heartbeat.Triggers.Add(new HeartbeatTrigger());

			// A disabled schedule has no next run, even with a future trigger. A heartbeat trigger
			// never yields a time.
			Assert.Null(disabled.GetNextRun(Now));
			Assert.Null(heartbeat.GetNextRun(Now));
		}

		[Fact]
		public void AttachAndDetachChangeTheSchedulesPackages()
		{
			var first = NewPackage("First");
			var second = NewPackage("Second");
			var schedule = new ScheduleViewModel(new Schedule("Weekly"));
			schedule.AcceptChanges();
			var saved = ScheduleViewModel.Get(schedule.Id);

			first.AttachSchedules(new[] { saved });
			second.AttachSchedules(new[] { saved });
			// Only the first package is detached, so the schedule keeps just the second.
			first.DetachSchedules(new[] { saved });
			Reload();

			Assert.Equal(new[] { second }, ScheduleViewModel.Get(schedule.Id).Packages);
			Assert.Empty(first.Schedules);
			Assert.Single(second.Schedules);
		}

		[Fact]
		public void StartingAScheduleCreatesTheDeploymentsOfItsPackagesForItsTargets()
		{
			var packages = new[] { NewPackage("Runtime"), NewPackage("Browser") };
			var schedule = NewSchedule(new OnceTrigger(), packages);

			schedule.Commands.StartSchedule.Execute();

			var deployments = DeploymentViewModel.AllLocalDeployments.Where(item => item.Schedule == schedule).ToList();
			Assert.Equal(packages, deployments.Select(item => item.Package));
			Assert.All(deployments, item => Assert.Equal(new[] { "pc-01.invalid", "pc-02.invalid" }, item.Computers.Select(computer => computer.Name)));
			// Two packages times two targets gives 4 computers on the schedule, with one
			// deployment per package.
			Assert.Equal(4, schedule.Computers.Count);
			Assert.NotNull(schedule.LastRun);
		}

		[Fact]
		public void ADueTriggerMakesTheServiceStandInStartTheScheduleOnce()
		{
			// An interval that started an hour ago is already due.
			var schedule = NewSchedule(new IntervalTrigger { StartTime = DateTime.Now.AddHours(-1) }, NewPackage("Runtime"));

			DeploymentService.RunOnce();
			// The second pass must not start the schedule again, because its next run has moved
			// into the future.
			DeploymentService.RunOnce();

			Assert.Single(DeploymentViewModel.AllLocalDeployments, item => item.Schedule == schedule);
			Assert.True(schedule.LastRun > DateTime.Now.AddMinutes(-1));
			Assert.True(schedule.NextRun > DateTime.Now);
		}

		static ScheduleViewModel NewSchedule(ScheduleTrigger trigger, params PackageViewModel[] packages)
		{
			var schedule = new ScheduleViewModel(new Schedule("Nightly"));
			schedule.ScheduleTriggers.Add(ScheduleTriggerViewModel.Create(trigger));
			schedule.Targets.AddItems(new[] { "pc-01.invalid", "pc-02.invalid" }.Select(name => new TargetComputerViewModel(new TargetComputer(name))));
			schedule.AttachPackages(packages);
			schedule.AcceptChanges();
			// The saved schedule is returned re-read by id.
			return ScheduleViewModel.Get(schedule.Id);
		}

		static PackageViewModel NewPackage(string name)
		{
			var package = new PackageViewModel((FolderViewModel)null) { Name = name };
			package.InitDefaultSteps();
			package.AcceptChanges();
			return PackageViewModel.Get(package.Id);
		}
	}
}
