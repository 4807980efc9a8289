/*
 * Holds one time bucket record with PK, Starttime, Open and Max all kept as strings, so callers
 * parse any numbers or times themselves.
 */
using System.Net.Http;

namespace CalvaVan.Classes
{
    public class TimeBucketsClass
    {
        public string PK { get; set; }
        public string Starttime { get; set; }
        public string Open { get; set; }
        public string Max { get; set; }



    }
}
