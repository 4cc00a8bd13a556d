/*
 * Pairs a background worker with a title and status text for display. All three are fixed at
 * construction, the text defaults to empty, and the worker is what the notification band's cancel
 * command acts on.
 */
using System;
using System.ComponentModel;

namespace QuabeNix.QuaneVik.Targets
{
	public class TargetRetrievalNotification
	{
		public TargetRetrievalNotification([NotNull] BackgroundWorker worker, String statusTitle = "", String status = "")
		{
			Status = status;
			StatusTitle = statusTitle;
			Worker = worker;
		}

		public String Status { get; private set; }
		public String StatusTitle { get; private set; }

		[NotNull]
		public BackgroundWorker Worker { get; private set; }
	}
}
