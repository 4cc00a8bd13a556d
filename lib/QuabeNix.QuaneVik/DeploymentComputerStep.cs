using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using Microsoft.Data.Sqlite;
using QuabeNix.Data;

namespace QuabeNix.QuaneVik
{
	/// <summary>The result of a package step on a computer of a deployment, as the background service records it.</summary>
	public sealed class DeploymentComputerStep
	{
		/// <summary>The step results of the computers, in order, with their error (as JSON) and output (GZip-compressed).</summary>
		[NotNull]
		internal static readonly DatabaseTable Table = new DatabaseTable(2, "DeploymentComputerSteps", "DeploymentComputerId INTEGER NOT NULL, StepOrder INTEGER NOT NULL, Title TEXT NOT NULL, Status TEXT NOT NULL, Error TEXT, OutputFile TEXT NOT NULL, Output BLOB, Started TEXT, Finished TEXT, PRIMARY KEY (DeploymentComputerId, StepOrder)");

		/// <summary>The query of the step results, before its condition.</summary>
		internal const string Select = "SELECT DeploymentComputerId, StepOrder, Title, Status, Error, OutputFile, Output, Started, Finished FROM DeploymentComputerSteps ";

		/// <summary>The result of the step of the order (from 1) and title on the computer.</summary>
		public DeploymentComputerStep([NotNull] DeploymentComputerId computerId, int order, [NotNull] string title)
		{
			// Order and the computer together form the row's primary key.
			ComputerId = computerId;
			Order = order;
			Title = title;
		}

		/// <summary>The computer.</summary>
		[NotNull]
		public DeploymentComputerId ComputerId { get; }

		/// <summary>The step's place in the package, from 1.</summary>
		public int Order { get; }

		/// <summary>The step's title.</summary>
		[NotNull]
		public string Title { get; }

		/// <summary>Where the step stands.</summary>
		public DeploymentStatus Status { get; set; }

		/// <summary>Why it failed; <see cref="QuabeNix.Error.Empty"/> when it didn't.</summary>
		[NotNull]
		public Error Error { get; set; } = Error.Empty;

		/// <summary>The name of the file of the step's output; empty when it wrote none.</summary>
		[NotNull]
		public string OutputFile { get; private set; } = string.Empty;

		/// <summary>When the step started.</summary>
		public DateTime? Started { get; set; }

		/// <summary>When it was done.</summary>
		public DateTime? Finished { get; set; }

		/// <summary>
		/// Private and set only by Read. Save writes it back as read, so re-saving a step keeps its
		/// output.
		/// </summary>
		[CanBeNull]
		byte[] Output { get; set; }

		/// <summary>Writes the step's output to its file in the temporary folder and returns the file's name.</summary>
		[NotNull]
		public string DecompressOutputFile()
		{
			// GetFileName drops any folders from OutputFile. For example, "logs\out.txt" becomes
			// out.txt in the temp folder. File.Create overwrites a file already there. With an
			// empty OutputFile the name would be the temp folder itself.
			var fileName = Path.Combine(Path.GetTempPath(), Path.GetFileName(OutputFile));
			// A null Output is read as an empty stream.
			using (var input = new GZipStream(new MemoryStream(Output ?? new byte[0]), CompressionMode.Decompress))
			using (var output = File.Create(fileName))
			{
				input.CopyTo(output);
			}
			return fileName;
		}

		/// <summary>Writes the step's result.</summary>
		public void Save()
		{
			// Because the key is (DeploymentComputerId, StepOrder), saving a step again replaces
			// its row instead of adding a second one.
			DatabaseManager.Current.Execute("INSERT OR REPLACE INTO DeploymentComputerSteps (DeploymentComputerId, StepOrder, Title, Status, Error, OutputFile, Output, Started, Finished) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8)",
				ComputerId, Order, Title, Status, ErrorJson.Write(Error), OutputFile, Output, Started, Finished);
		}

		/// <summary>Reads the step results of the computer, in order.</summary>
		[NotNull]
		internal static List<DeploymentComputerStep> Load([NotNull] DeploymentComputerId computerId)
		{
			return DatabaseManager.Current.Query(Select + "WHERE DeploymentComputerId = @p0 ORDER BY StepOrder", Read, computerId);
		}

		/// <summary>Reads the step result of a row of <see cref="Select"/>.</summary>
		[NotNull]
		internal static DeploymentComputerStep Read([NotNull] SqliteDataReader reader)
		{
			// Returns the computer's step results ordered by StepOrder, not by when they were
			// written.
			return new DeploymentComputerStep(Assert.NotNull(reader.GetRowId<DeploymentComputerId>(0)), reader.GetInt32(1), reader.GetText(2))
			{
				// A NULL Output stays null instead of becoming an empty array.
				Status = reader.GetText(3).AsEnum<DeploymentStatus>(),
				Error = ErrorJson.Read(reader.IsDBNull(4) ? null : reader.GetString(4)),
				OutputFile = reader.GetText(5),
				Output = reader.IsDBNull(6) ? null : (byte[])reader.GetValue(6),
				Started = reader.GetDate(7),
				Finished = reader.GetDate(8)
			};
		}
	}
}
