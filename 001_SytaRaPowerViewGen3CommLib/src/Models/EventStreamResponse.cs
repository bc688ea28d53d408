using Newtonsoft.Json;

namespace SytaRa.PowerViewGen3.CommLib.Models
{
    /// <summary>
    /// Defines shade position change to supply to subscribers
    /// </summary>
    public class EventStreamShadeResponse : EventStreamResponse
    {
        /// <summary>
        /// Current Shade Position
        /// </summary>
        [JsonProperty("currentPositions", NullValueHandling = NullValueHandling.Ignore)]
        public ShadePositions CurrentPositions { get; set; }

        /// <summary>
        /// Target Shade Position
        /// </summary>
        [JsonProperty("targetPositions", NullValueHandling = NullValueHandling.Ignore)]
        public TargetShadePositions TargetPositions { get; set; }
    }

    /// <summary>
    /// Defines scene change to supply to subscribers
    /// </summary>
    public class EventStreamSceneResponse: EventStreamResponse
    {
        /// <summary>
        /// Active scene
        /// </summary>
        [JsonProperty("scene", NullValueHandling = NullValueHandling.Ignore)]
        public Scene Scene { get; set; }
    }
}
