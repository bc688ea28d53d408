using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SytaRa.PowerViewGen3.CommLib.Models;

namespace SytaRa.PowerViewGen3.CommLib.Json
{
    /// <summary>
    /// Reads an event stream line into EventStreamShadeResponse, EventStreamSceneResponse or
    /// EventStreamResponse, chosen by its "evt". Writing is not supported.
    /// </summary>
    public class EventStreamResponseConverter : JsonConverter
    {
        /// <summary>
        /// Gets a value indicating whether this converter writes JSON: it does not.
        /// </summary>
        public override bool CanWrite
        {
            get { return false; }
        }

        /// <summary>
        /// Determines whether this converter reads the given type.
        /// </summary>
        public override bool CanConvert(Type objectType)
        {
            return typeof(EventStreamResponse).IsAssignableFrom(objectType);
        }

        /// <summary>
        /// Reads the event, with the type its "evt" names.
        /// </summary>
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            JObject json = JObject.Load(reader);
            EventStreamResponse response = new EventStreamResponse();
            response.Event = (string)json["evt"];

            switch (response.EventType)
            {
                case EventStreamType.MotionStarted:
                case EventStreamType.MotionStopped:
                case EventStreamType.ShadeOffline:
                case EventStreamType.ShadeOnline:
                case EventStreamType.BatteryAlert:
                    response = new EventStreamShadeResponse();
                    break;
                case EventStreamType.SceneActivated:
                case EventStreamType.SceneDeactived:
                    response = new EventStreamSceneResponse();
                    break;
            }

            // Populate fills the chosen object's members without coming back to this converter.
            serializer.Populate(json.CreateReader(), response);
            return response;
        }

        /// <summary>
        /// Not supported: CanWrite is false.
        /// </summary>
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }
    }
}
