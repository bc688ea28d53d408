using CCI.SimplSharp.Library.Components.EventArguments;
using Crestron.SimplSharp.CrestronSockets;

namespace SytaRa.PowerViewGen3.CommLib.EventSupport
{
    /// <summary>
    /// Handles socket status events
    /// </summary>
    public delegate void SocketStatusEventHandler(object sender, SocketStatusEventArgs args);

    /// <summary>
    /// Defines method parameters for socket status events
    /// </summary>
    public class SocketStatusEventArgs : GenericEventArgs<SocketStatus>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public SocketStatusEventArgs(SocketStatus status)
            : base(status)
        {
        }
    }
}
