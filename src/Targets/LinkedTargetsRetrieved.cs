/*
 * Pairs a list of target computers with an exception from retrieving linked targets.
 */
using System;
using System.Collections.Generic;

namespace QuabeNix.QuaneVik.Targets
{
    public class LinkedTargetsRetrieved
    {
        /// <summary>
        /// Both values are stored as given, with no null checks.
        /// </summary>
        public LinkedTargetsRetrieved(List<TargetComputer> targets, Exception ex)
        {
            Error = ex;
            Targets = targets;
        }

        public Exception Error { get; private set; }

        public List<TargetComputer> Targets { get; private set; }
    }
}
