using QuabeNix.CommandLine;
using Xunit;

namespace QuabeNix.QuaneVik.Tests
{
	using Assert = Xunit.Assert;

	public class CommandProcessorTests
	{
		/// <summary>
		/// The test reads back, through this static, the instance that ran, since the processor is
		/// handed only the command's name.
		/// </summary>
		[FreeModeCommand]
		class CopyInstaller : Command
		{
			public static CopyInstaller LastRun;

			/// <summary>
			/// Positional(1) lets the source come straight after the command name. Required makes a
			/// call without it throw ArgumentException before Execute runs.
			/// </summary>
			[Required, Positional(1)]
			public string Source { get; set; }

			public string[] Targets { get; set; }

			public long Retries { get; set; }

			protected override void Execute()
			{
				LastRun = this;
			}
		}

		[Fact]
		public void FillsNamedAndPositionalArgumentsAndRefusesAMissingRequiredOne()
		{
			CommandProcessor.Execute(new[] { "CopyInstaller", @"\\server\share\setup.msi", "-Targets", "pc1", "pc2", "-Retries", "3" });

			Assert.Equal(@"\\server\share\setup.msi", CopyInstaller.LastRun.Source);
			Assert.Equal(new[] { "pc1", "pc2" }, CopyInstaller.LastRun.Targets);
			Assert.Equal(3, CopyInstaller.LastRun.Retries);

			// Cleared so that the null check below proves the refused call never reached Execute.
			CopyInstaller.LastRun = null;
			Assert.Throws<ArgumentException>(() => CommandProcessor.Execute(new[] { "CopyInstaller", "-Targets", "pc1" }));
			Assert.Null(CopyInstaller.LastRun);
		}
	}
}
