using Newtonsoft.Json;
using System;
using Crestron.SimplSharp;
using SytaRa.PowerViewGen3.CommLib.Json;

namespace SytaRa.PowerViewGen3.CommLib.Models
{
    /// <summary>
    /// Response from processing event stream data.
    /// </summary>
    [JsonConverter(typeof(EventStreamResponseConverter))]
    public class EventStreamResponse
    {
        /// <summary>
        /// Gets or sets the event.
        /// </summary>
        /// <value>The event.</value>
        [JsonProperty("evt")]
        public string Event { get; set; }

        /// <summary>
        /// Gets or sets the date.
        /// </summary>
        /// <value>The date.</value>
        [JsonProperty("isoDate")]
        public DateTime Date { get; set; }

        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        [JsonProperty("id")]
        public uint ID { get; set; }
        /// <summary>
        /// Gets the type of the event.
        /// </summary>
        /// <value>The type of the event.</value>
        [JsonIgnore]
        public EventStreamType EventType
        {
            // Computed on every read from Event and excluded from JSON, so it always follows the
            // raw "evt" string.
            get
            {
                // Matching is exact and case-sensitive. A null, empty or unlisted event name falls
                // to Unknown rather than throwing.
                switch (Event)
                {
                    // A new hub event name needs a case here as well as a member in
                    // EventStreamType, or it reads as Unknown.
                    case "motion-started":
                        return EventStreamType.MotionStarted;
                    case "motion-stopped":
                        return EventStreamType.MotionStopped;
                    case "shade-offline":
                        return EventStreamType.ShadeOffline;
                    case "shade-online":
                        return EventStreamType.ShadeOnline;
                    case "scene-activated":
                        return EventStreamType.SceneActivated;
                    case "scene-deactivated":
                        return EventStreamType.SceneDeactived;
                    case "battery-alert":
                        return EventStreamType.BatteryAlert;
                    default:
                        return EventStreamType.Unknown;
                }
            }
        }
    }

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
