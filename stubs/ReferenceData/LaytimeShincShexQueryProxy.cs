// Stand-in for the ReferenceData module's laytime SHINC/SHEX query proxy, written from this
// project's callers; not that module's code. The module answers from the reference data on its
// server, which cannot be had here: this stand-in answers from the terms it holds (none, unless
// added through Terms).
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
        private readonly List<LaytimeShincShex> terms = new List<LaytimeShincShex>();

        public static LaytimeShincShexQueryProxy Instance
        {
            get { return instance; }
        }

        /// <summary>The terms the reference data holds.</summary>
        public IList<LaytimeShincShex> Terms
        {
            get { return terms; }
        }

        public IList<LaytimeShincShex> GetLaytimeShincShexList(string sessionId)
        {
            lock (terms)
            {
                return new List<LaytimeShincShex>(terms);
            }
        }
    }
}
