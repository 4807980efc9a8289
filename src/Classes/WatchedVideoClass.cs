/*
 * Holds six boolean Watched flags and is visible only inside its assembly; each flag stays false
 * when nothing sets it.
 */
using Newtonsoft.Json;

namespace CalvaVan.Classes
{
    internal class WatchedVideoClass
    {
        public bool WatchedClockin { get; set; }
        public bool WatchedBuckets { get; set; }
        public bool WatchedPastHours { get; set; }
        public bool WatchedEquipmentStatus { get; set; }
        public bool WatchedMyInfo { get; set; }
        public bool WatchedBadgeInfo { get; set; }
    }
}
