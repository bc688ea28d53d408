using Newtonsoft.Json;

namespace SytaRa.PowerViewGen3.CommLib.Models
{
    /// <summary>
    /// Defines shade positions
    /// </summary>
    public class ShadePositions
    {
        /// <summary>
        /// Primary position
        /// </summary>
        [JsonProperty("primary", NullValueHandling = NullValueHandling.Include)]
        public float?  Primary { get; set; }

        /// <summary>
        /// Secondary position
        /// </summary>
        [JsonProperty("secondary", NullValueHandling = NullValueHandling.Include)]
        public float?  Secondary { get; set; }

        /// <summary>
        /// Tilt position
        /// </summary>
        [JsonProperty("tilt", NullValueHandling = NullValueHandling.Include)]
        public float?  Tilt { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public ShadePositions()
        {
            // Positions start at 0 instead of null, so a default instance serializes explicit
            // zeros, because these fields include nulls in the JSON output.
            Primary=0;
            // Secondary starts at 0 for the same reason as Primary.
            Secondary=0;
            Tilt=0;
        }
    }

    /// <summary>
    /// Defines shade targeted positions
    /// </summary>
    public class TargetShadePositions: ShadePositions
    {
        /// <summary>
        /// Full move in seconds
        /// </summary>
        [JsonProperty("fullMoveInSeconds", NullValueHandling = NullValueHandling.Ignore)]
        public int FullMoveInSeconds { get; set; }

        /// <summary>
        /// Estimated time of arrival in seconds
        /// </summary>
        [JsonProperty("etaInSeconds", NullValueHandling = NullValueHandling.Ignore)]
        public int EtaInSeconds { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public TargetShadePositions()
        {
            // Both timing fields are non-nullable ints, so the Ignore setting never drops them and
            // they serialize as 0 unless they are set.
            FullMoveInSeconds=0;
            EtaInSeconds=0;
        }
    }
}
