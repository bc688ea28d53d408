using System.Collections.Generic;
using SytaRa.PowerViewGen3.CommLib.EventSupport;
using SytaRa.PowerViewGen3.CommLib.Models;
using SytaRa.PowerViewGen3.CommLib.Utilites;

namespace SytaRa.PowerViewGen3.CommLib.Components
{
    /// <summary>
    /// Activates scenes and reports the scenes that were added to it, through the gateway.
    /// </summary>
    public class SceneComponent
    {
        private readonly List<uint> mySceneIDs = new List<uint>();

        /// <summary>
        /// Raised with a scene's name and active state for every added scene the gateway reports.
        /// </summary>
        public event SceneEventHandler OnSceneUpdate;

        /// <summary>
        /// Adds a scene to report.
        /// </summary>
        /// <param name="id">Scene id</param>
        public void AddScene(ushort id)
        {
            mySceneIDs.Add(id);
        }

        /// <summary>
        /// Registers with the gateway, once the scenes are added.
        /// </summary>
        public void Configure()
        {
            GatewayComponent.Register(this);
        }

        /// <summary>
        /// Activates a scene.
        /// </summary>
        /// <param name="id">Scene id</param>
        public void ActivateScene(ushort id)
        {
            GatewayComponent.Send(ProtocolRequestUtil.SetActiveScene(GatewayComponent.IPAddress, id));
        }

        internal void Update(Scene scene)
        {
            if (mySceneIDs.Contains(scene.ID) && OnSceneUpdate != null)
                OnSceneUpdate(this, new SceneEventArgs(scene));
        }
    }
}
