using CCI.SimplSharp.Library.Components.EventArguments;
using SytaRa.PowerViewGen3.CommLib.Models;

namespace SytaRa.PowerViewGen3.CommLib.EventSupport
{
    /// <summary>
    /// Handles scene events
    /// </summary>
    public delegate void SceneEventHandler(object sender, SceneEventArgs args);

    /// <summary>
    /// Defines method parameters for scene events
    /// </summary>
    public class SceneEventArgs : GenericEventArgs<Scene>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public SceneEventArgs(Scene scene)
            : base(scene)
        {
        }
    }
}
