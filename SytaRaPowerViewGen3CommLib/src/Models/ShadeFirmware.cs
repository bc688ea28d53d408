using Newtonsoft.Json;

namespace SytaRa.PowerViewGen3.CommLib.Models
{
    /// <summary>
    /// Defines PowerView Gen III shade firmware
    /// </summary>
    public class ShadeFirmware
    {
        /// <summary>
        /// Revision
        /// </summary>
        [JsonProperty("revision", NullValueHandling = NullValueHandling.Ignore)]
        public int  Revision { get; set; }

        /// <summary>
        /// Sub-revision
        /// </summary>
        [JsonProperty("subRevision", NullValueHandling = NullValueHandling.Ignore)]
        public int  SubRevision { get; set; }

        /// <summary>
        /// Build
        /// </summary>
        [JsonProperty("build", NullValueHandling = NullValueHandling.Ignore)]
        public int  Build { get; set; }
    }
}
