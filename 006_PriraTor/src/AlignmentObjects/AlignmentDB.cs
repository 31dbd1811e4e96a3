/*
 * Two plain outcome records: one says whether initialization asks to deactivate the DB override,
 * and the other reports a load's success, error, entry count and times, and path.
 */
using LiteDB;
using System;
using System.Collections.Generic;
using PriraTor.AlignmentObjects.HelperClasses;

namespace PriraTor.AlignmentObjects
{
    public struct DbInitOutcome { public bool ShouldDeactivateDBOverride; }
    public struct DbLoadOutcome
    {
        public bool Success;
        public string Error;
        public int EntryCount;
        public bool ShouldDeactivateDBOverride;
        public DateTime? InitialEntry;
        public IReadOnlyList<DateTime> EntryTimes;
        public string DbPath;
    }
}
