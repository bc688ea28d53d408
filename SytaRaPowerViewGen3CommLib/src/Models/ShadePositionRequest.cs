using System.Collections.Generic;
using Newtonsoft.Json;

namespace SytaRa.PowerViewGen3.CommLib.Models
{
    /// <summary>
    /// Defines shade positions request
    /// </summary>
    public class ShadePositionRequest
    {
        /// <summary>
        /// Shade positions
        /// </summary>
        [JsonProperty("positions", NullValueHandling = NullValueHandling.Ignore)]
        public Dictionary<string, float>  Positions { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public ShadePositionRequest()
        {
            // The dictionary starts empty, never null, so callers can add entries straight away;
            // an empty request serializes as an empty positions object.
            Positions = new Dictionary<string, float>();
        }
    }
}
