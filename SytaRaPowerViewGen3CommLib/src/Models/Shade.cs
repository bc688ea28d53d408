using Newtonsoft.Json;

namespace SytaRa.PowerViewGen3.CommLib.Models
{
    /// <summary>
    /// Defines PowerView Gen III shade
    /// </summary>
    public class Shade
    {
        /// <summary>
        /// Identifier
        /// </summary>
        [JsonProperty("id", NullValueHandling = NullValueHandling.Ignore)]
        public uint ID { get; set; }

        /// <summary>
        /// Name, from "ptName"; the hub's "name" is base64.
        /// </summary>
        [JsonProperty("ptName", NullValueHandling = NullValueHandling.Ignore)]
        public string Name { get; set; }

        /// <summary>
        /// Current positions; a null primary position marks the shade offline
        /// </summary>
        [JsonProperty("positions", NullValueHandling = NullValueHandling.Ignore)]
        public ShadePositions Positions { get; set; }

        /// <summary>
        /// Battery status
        /// </summary>
        [JsonProperty("batteryStatus", NullValueHandling = NullValueHandling.Ignore)]
        public int BatteryStatus { get; set; }
    }
}
