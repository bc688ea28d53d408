/*
 * Maps a room's JSON object to typed properties through Newtonsoft.Json attributes, and skips each
 * key whose value is null.
 */
using Newtonsoft.Json;
using System;
using Crestron.SimplSharp;

namespace SytaRa.PowerViewGen3.CommLib.Models
{
	public class Room
	{
        /// <summary>
        /// A JSON null leaves ID at 0; a uint is never null, so Ignore only matters when reading.
        /// </summary>
        [JsonProperty("id", NullValueHandling = NullValueHandling.Ignore)]
        public uint ID { get; set; }

        [JsonProperty("name", NullValueHandling = NullValueHandling.Ignore)]
		public string Base64Name { get; set; }

        /// <summary>
        /// Name comes from the "ptName" key, not "name".
        /// </summary>
        [JsonProperty("ptName", NullValueHandling = NullValueHandling.Ignore)]
        public string Name { get; set; }

        [JsonProperty("color", NullValueHandling = NullValueHandling.Ignore)]
		public string Color { get; set; }

        [JsonProperty("icon", NullValueHandling = NullValueHandling.Ignore)]
		public string Icon { get; set; }

        [JsonProperty("type", NullValueHandling = NullValueHandling.Ignore)]
		public int Type { get; set; }
	}
}
