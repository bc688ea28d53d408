using Newtonsoft.Json;

namespace SytaRa.PowerViewGen3.CommLib.Models
{
    /// <summary>
    /// Defines PowerView Gen III scene
    /// </summary>
    public class Scene
    {
        /// <summary>
        /// Identifier
        /// </summary>
        [JsonProperty("id", NullValueHandling = NullValueHandling.Ignore)]
        public uint ID { get; set; }

        /// <summary>
        /// Name, from "ptName"; the hub's "name" is base64.
        /// </summary>
        [JsonProperty("ptName", NullValueHandling = NullValueHandling.Ignore)]
        public string Name { get; set; }

        /// <summary>
        /// 1 while the scene is active, else 0; not part of the hub's scene object.
        /// </summary>
        [JsonIgnore]
        public ushort IsActive { get; set; }
    }
}
