using CCI.SimplSharp.Library.Components.EventArguments;
using SytaRa.PowerViewGen3.CommLib.Models;

namespace SytaRa.PowerViewGen3.CommLib.EventSupport
{
    /// <summary>
    /// Handles event stream events
    /// </summary>
    public delegate void EventStreamEventHandler(object sender, EventStreamEventArgs args);

    /// <summary>
    /// Defines method parameters for event stream events
    /// </summary>
    public class EventStreamEventArgs : GenericEventArgs<EventStreamResponse>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public EventStreamEventArgs(EventStreamResponse response)
            : base(response)
        {
        }
    }
}
