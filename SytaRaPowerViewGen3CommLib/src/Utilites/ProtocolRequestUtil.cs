using System;
using CCI.SimplSharp.Library.Web.Http;
using Crestron.SimplSharp.Net.Http;
using SytaRa.PowerViewGen3.CommLib.Models;
using Newtonsoft.Json;

namespace SytaRa.PowerViewGen3.CommLib.Utilites
{
    /// <summary>
    /// Helper class to create json requests for PowerView Gen 3 hub
    /// </summary>
    public class ProtocolRequestUtil
    {
        /// <summary>
        /// Protocol request type
        /// </summary>
        public enum ProtocolRequestType { Heartbeat, GetRooms, GetShades, GetScenes, GetActiveScenes, SetActiveScene, SetPosition, StopPosition};

        /// <summary>
        /// Provides request to determine if PowerView hub at configured IP address is ok
        /// </summary>
        public static HttpRequest GetHeartbeat(string IPAddress)
        {
            // Result is ProtocolResponse
            HttpRequest request = new HttpRequest
            {
                Url = new UrlParser(String.Format(@"http://{0}/home/id",IPAddress)),
                RequestType = RequestType.Get
            };
            // Every request asks for JSON, because the responses are read as JSON models.
            request.Header.AddHeader(new HttpHeader("accept", "application/json"));

            // Set user state to interpret results
            request.UserState = ProtocolRequestType.Heartbeat;

            return request;
        }

        /// <summary>
        /// Creates HttpRequest for rooms
        /// </summary>
        /// <param name="IPAddress"></param>
        /// <returns></returns>
        public static HttpRequest GetRooms(string IPAddress)
        {
            // The room list is a plain GET with no body; only the path and the user state differ
            // from the heartbeat request.
            HttpRequest request = new HttpRequest
            {
                Url = new UrlParser(String.Format(@"http://{0}/home/rooms",IPAddress)),
                RequestType = RequestType.Get
            };
            // Accept JSON so the room list can be deserialized into the models.
            request.Header.AddHeader(new HttpHeader("accept", "application/json"));

            // Set user state to interpret results
            request.UserState = ProtocolRequestType.GetRooms;

            return request;
        }

        /// <summary>
        /// Creates HttpRequest for shades
        /// </summary>
        /// <param name="IPAddress"></param>
        /// <returns></returns>
        public static HttpRequest GetShades(string IPAddress)
        {
            // The shade list follows the same GET pattern, tagged GetShades so the response
            // handler can tell it apart.
            HttpRequest request = new HttpRequest
            {
                Url = new UrlParser(String.Format(@"http://{0}/home/shades", IPAddress)),
                RequestType = RequestType.Get
            };
            request.Header.AddHeader(new HttpHeader("accept", "application/json"));

            // Set user state to interpret results
            request.UserState = ProtocolRequestType.GetShades;
 
            return request;
        }

        /// <summary>
        /// Creates HttpRequest for scenes
        /// </summary>
        /// <param name="IPAddress"></param>
        /// <returns></returns>
        public static HttpRequest GetScenes(string IPAddress)
        {
            // The scene list follows the same GET pattern, tagged GetScenes.
            HttpRequest request = new HttpRequest
            {
                Url = new UrlParser(String.Format(@"http://{0}/home/scenes", IPAddress)),
                RequestType = RequestType.Get
            };
            request.Header.AddHeader(new HttpHeader("accept", "application/json"));

            // Set user state to interpret results
            request.UserState = ProtocolRequestType.GetScenes;

            return request;
        }

        /// <summary>
        /// Creates HttpRequest for active scenes
        /// </summary>
        /// <param name="IPAddress"></param>
        /// <returns></returns>
        public static HttpRequest GetActiveScenes(string IPAddress)
        {
            // Active scenes live under the scenes path, and the GetActiveScenes tag separates this
            // reply from the full scene list.
            HttpRequest request = new HttpRequest
            {
                Url = new UrlParser(String.Format(@"http://{0}/home/scenes/active", IPAddress)),
                RequestType = RequestType.Get
            };
            request.Header.AddHeader(new HttpHeader("accept", "application/json"));

            // Set user state to interpret results
            request.UserState = ProtocolRequestType.GetActiveScenes;

            return request;
        }

        /// <summary>
        /// Creates HttpRequest for active scenes
        /// </summary>
        /// <param name="IPAddress"></param>
        /// <param name="id">Scene id</param>
        /// <returns></returns>
        public static HttpRequest SetActiveScene(string IPAddress, uint id)
        {
            // Activation is a POST with the scene id in the path and no body.
            HttpRequest request = new HttpRequest
            {
                Url = new UrlParser(String.Format(@"http://{0}/home/scenes/{1}/activate", IPAddress, id)),
                RequestType = RequestType.Post
            };
            request.Header.AddHeader(new HttpHeader("accept", "application/json"));

            // Set user state to interpret results
            request.UserState = ProtocolRequestType.SetActiveScene;

            return request;
        }

        /// <summary>
        /// Creates HttpRequest moving the position of shade(s) to position(s)
        /// </summary>
        /// <param name="IPAddress"></param>
        /// <param name="id"></param>
        /// <param name="positions">Shade positions</param>
        /// <returns></returns>
        public static HttpRequest SetPosition(string IPAddress, uint id, ShadePositionRequest positions)
        {
            // A single shade id goes in the ids query string; the body holds the target positions.
            HttpRequest request = new HttpRequest
            {
                Url = new UrlParser(String.Format(@"http://{0}/home/shades/positions?ids={1}", IPAddress, id)),
                RequestType = RequestType.Post
            };
            request.Header.AddHeader(new HttpHeader("accept", "application/json"));
            // Content-Type is needed here because this request carries a JSON body, unlike the
            // other requests.
            request.Header.AddHeader(new HttpHeader("Content-Type", "application/json"));

            // Set user state to interpret results
            request.UserState = ProtocolRequestType.SetPosition;

            // Set content
            request.Content = JsonConvert.SerializeObject(positions);

            return request;
        }

        /// <summary>
        /// Creates HttpRequest stopping the position of shade(s)
        /// </summary>
        /// <param name="IPAddress"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public static HttpRequest StopPosition(string IPAddress, uint id)
        {
            // Stop is a POST with the shade id in the query string and no body.
            HttpRequest request = new HttpRequest
            {
                Url = new UrlParser(String.Format(@"http://{0}/home/shades/stop?ids={1}", IPAddress, id)),
                RequestType = RequestType.Post
            };
            request.Header.AddHeader(new HttpHeader("accept", "application/json"));

            // Set user state to interpret results
            request.UserState = ProtocolRequestType.StopPosition;

            return request;
        }
    }
}
