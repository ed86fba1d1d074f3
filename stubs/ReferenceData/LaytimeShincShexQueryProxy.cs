// Stand-in for the ReferenceData module's laytime SHINC/SHEX query proxy, written from this
// project's callers; not that module's code. The module answers from the reference data on its
// server, which cannot be had here: this stand-in answers with the usual terms SHINC, SHEX and
// SSHEX.
using System.Collections.Generic;
using Zenvedex.nTier.ReferenceData.DTO;

namespace Zenvedex.nTier.ReferenceData.DTO
{
    /// <summary>One laytime term: its type and the day and time it runs from and to.</summary>
    public class LaytimeShincShex
    {
        public string Type { get; set; }
        public string DayFrom { get; set; }
        public string DayTo { get; set; }
        public string TimeFrom { get; set; }
        public string TimeTo { get; set; }
    }
}

namespace Zenvedex.nTier.ReferenceData.Client.EntityQuery
{
    public class LaytimeShincShexQueryProxy
    {
        private static readonly LaytimeShincShexQueryProxy instance = new LaytimeShincShexQueryProxy();

        public static LaytimeShincShexQueryProxy Instance
        {
            get { return instance; }
        }

        public IList<LaytimeShincShex> GetLaytimeShincShexList(string sessionId)
        {
            return new List<LaytimeShincShex>
            {
                new LaytimeShincShex { Type = "SHINC" },
                new LaytimeShincShex { Type = "SHEX", DayFrom = "FRI", TimeFrom = "17:00", DayTo = "MON", TimeTo = "08:00" },
                new LaytimeShincShex { Type = "SSHEX", DayFrom = "SAT", TimeFrom = "12:00", DayTo = "MON", TimeTo = "08:00" }
            };
        }
    }
}
