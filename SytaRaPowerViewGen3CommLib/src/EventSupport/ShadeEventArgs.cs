using CCI.SimplSharp.Library.Components.EventArguments;
using SytaRa.PowerViewGen3.CommLib.Models;

namespace SytaRa.PowerViewGen3.CommLib.EventSupport
{
    /// <summary>
    /// Handles shade events
    /// </summary>
    public delegate void ShadeEventHandler(object sender, ShadeEventArgs args);

    /// <summary>
    /// Defines method parameters for shade events
    /// </summary>
    public class ShadeEventArgs : GenericEventArgs<ShadeInfo>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ShadeEventArgs()
            : base(null)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public ShadeEventArgs(ShadeInfo shade)
            : base(shade)
        {
        }
    }
}
