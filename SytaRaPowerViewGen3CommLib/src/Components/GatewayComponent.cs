/*
 * Keeps one shared, static view of a shade gateway and passes it to every registered scene and
 * shade component. Configure stores the address, empties the caches and sends a heartbeat. The
 * heartbeat's reply is what starts the event stream and requests the shade, scene and active scene
 * lists. OnResponse tells the replies apart by their UserState and merges them into the caches
 * under one lock, then hands every cached item to every component; each component keeps only its
 * own IDs. Event stream events then change the cached scenes or go straight to the shade
 * components.
 */
using System;
using System.Collections.Generic;
using CCI.SimplSharp.Library.Components.EventArguments;
using CCI.SimplSharp.Library.IO.Utilities;
using CCI.SimplSharp.Library.Web.Http;
using Crestron.SimplSharp;
using Newtonsoft.Json;
using SytaRa.PowerViewGen3.CommLib.EventSupport;
using SytaRa.PowerViewGen3.CommLib.Http;
using SytaRa.PowerViewGen3.CommLib.Models;
using SytaRa.PowerViewGen3.CommLib.Utilites;

namespace SytaRa.PowerViewGen3.CommLib.Components
{
    /// <summary>
    /// The one connection to the gateway, shared by every scene and shade component: it holds the
    /// IP Address of the Gateway, sends the requests of ProtocolRequestUtil, reads their replies by
    /// UserState and hands the event stream's events to the components.
    /// </summary>
    public class GatewayComponent
    {
        /// <summary>
        /// Static, so every GatewayComponent instance and every reply and event handler wait on
        /// this one lock.
        /// </summary>
        private static readonly CCriticalSection myLock = new CCriticalSection();
        private static readonly HttpClient myClient = new HttpClient();
        /// <summary>
        /// Register adds without checking, so a component registered twice gets every update twice.
        /// </summary>
        private static readonly List<SceneComponent> mySceneComponents = new List<SceneComponent>();
        private static readonly List<ShadeComponent> myShadeComponents = new List<ShadeComponent>();
        /// <summary>
        /// Keyed by scene ID: entries come from either scene list or from scene events and are
        /// removed only by Configure.
        /// </summary>
        private static readonly Dictionary<uint, Scene> myScenes = new Dictionary<uint, Scene>();
        /// <summary>
        /// Each GetShades reply replaces this list as a whole.
        /// </summary>
        private static readonly List<ShadeInfo> myShades = new List<ShadeInfo>();
        /// <summary>
        /// At most one stream is kept; each successful heartbeat replaces it.
        /// </summary>
        private static HttpEventStream myEventStream = null;

        /// <summary>
        /// Gets the IP Address of the Gateway.
        /// </summary>
        public static string IPAddress { get; private set; }

        /// <summary>
        /// Points every component at the gateway and sends the heartbeat; when it answers, the
        /// event stream starts and the shade, scene and active scene lists are fetched.
        /// </summary>
        /// <param name="ipAddress">The IP Address of the Gateway</param>
        public void Configure(string ipAddress)
        {
            try
            {
                myLock.Enter();
                IPAddress = ipAddress;
                // Emptied so a new address never shows scenes or shades of the old one; registered
                // components stay.
                myScenes.Clear();
                myShades.Clear();
            }
            finally
            {
                myLock.Leave();
            }
            // Sent after the lock is released; nothing more happens until its reply reaches
            // OnResponse.
            Send(ProtocolRequestUtil.GetHeartbeat(ipAddress));
        }

        /// <summary>
        /// Sends a request; its reply is read by its UserState, and a failure goes to the error log.
        /// </summary>
        public static void Send(HttpRequest request)
        {
            // OnResponse casts the request's UserState to ProtocolRequestType, so any other
            // UserState throws there and only an error is logged.
            myClient.DispatchAsync(request, OnResponse);
        }

        /// <summary>
        /// Registers a scene component and gives it the scenes known so far.
        /// </summary>
        internal static void Register(SceneComponent component)
        {
            try
            {
                myLock.Enter();
                mySceneComponents.Add(component);
                // Replays the cache, so a component registered after the replies still gets them;
                // before any reply the cache is empty and it waits for the next one.
                foreach (Scene scene in myScenes.Values)
                    component.Update(scene);
            }
            finally
            {
                myLock.Leave();
            }
        }

        /// <summary>
        /// Registers a shade component and gives it the shades known so far.
        /// </summary>
        internal static void Register(ShadeComponent component)
        {
            try
            {
                myLock.Enter();
                myShadeComponents.Add(component);
                foreach (ShadeInfo shade in myShades)
                    component.Update(shade);
            }
            finally
            {
                myLock.Leave();
            }
        }

        private static void OnResponse(HttpResponse response)
        {
            // A code outside 200 to 299, such as 404, is logged and changes nothing, so a failed
            // heartbeat leaves no event stream and no lists.
            if (response.Code < 200 || response.Code > 299)
            {
                ErrorLog.Error(String.Format("GatewayComponent: {0} failed: {1} {2}", response.UserState, response.Code, response.ContentString));
                return;
            }

            // Replies are read one at a time, so the lists end right whichever reply comes first.
            try
            {
                myLock.Enter();
                // A reply whose type matches no case is dropped.
                switch ((ProtocolRequestUtil.ProtocolRequestType)response.UserState)
                {
                    case ProtocolRequestUtil.ProtocolRequestType.Heartbeat:
                        // Disposing the previous stream keeps a repeated Configure from leaving
                        // two streams that would each deliver every event.
                        if (myEventStream != null)
                            myEventStream.Dispose();
                        myEventStream = new HttpEventStream(IPAddress);
                        myEventStream.OnEventStreamChange += new EventStreamEventHandler(OnEventStreamChange);
                        myEventStream.OnError += new StringEventHandler(OnEventStreamError);
                        myEventStream.Start();
                        // Sent while the lock is held; each reply takes the lock in turn, in
                        // whatever order the replies arrive.
                        Send(ProtocolRequestUtil.GetShades(IPAddress));
                        Send(ProtocolRequestUtil.GetScenes(IPAddress));
                        Send(ProtocolRequestUtil.GetActiveScenes(IPAddress));
                        break;
                    case ProtocolRequestUtil.ProtocolRequestType.GetShades:
                        myShades.Clear();
                        // If the JSON can't be read, the exception is logged, and the cache stays
                        // empty or partly filled until the next GetShades reply.
                        foreach (Shade shade in JsonConvert.DeserializeObject<Shade[]>(response.ContentString))
                            myShades.Add((ShadeInfo)shade);
                        // A shade missing from the new list is no longer sent, so its component
                        // keeps its last state.
                        foreach (ShadeComponent component in myShadeComponents)
                            foreach (ShadeInfo shade in myShades)
                                component.Update(shade);
                        break;
                    case ProtocolRequestUtil.ProtocolRequestType.GetScenes:
                        // A scene keeps the active state that the active scene list gave it.
                        foreach (Scene scene in JsonConvert.DeserializeObject<Scene[]>(response.ContentString))
                        {
                            Scene known;
                            // Example: the active list adds scene 5 with IsActive 1 first; the
                            // scene list's new object for scene 5 copies that 1 before it replaces
                            // the old one.
                            if (myScenes.TryGetValue(scene.ID, out known))
                                scene.IsActive = known.IsActive;
                            myScenes[scene.ID] = scene;
                        }
                        UpdateScenes();
                        break;
                    case ProtocolRequestUtil.ProtocolRequestType.GetActiveScenes:
                        // All scenes are reset first, so a scene missing from the new active list
                        // becomes inactive.
                        foreach (Scene scene in myScenes.Values)
                            scene.IsActive = 0;
                        foreach (Scene scene in JsonConvert.DeserializeObject<Scene[]>(response.ContentString))
                        {
                            // The active list can come before the scene list, so the scene is
                            // added here and later replaced by the GetScenes case, which keeps
                            // IsActive.
                            if (!myScenes.ContainsKey(scene.ID))
                                myScenes[scene.ID] = scene;
                            myScenes[scene.ID].IsActive = 1;
                        }
                        UpdateScenes();
                        break;
                }
            }
            catch (Exception ex)
            {
                ErrorLog.Error(String.Format("GatewayComponent: {0}: {1}", response.UserState, ex.Message));
            }
            finally
            {
                myLock.Leave();
            }
        }

        /// <summary>
        /// Called only while the lock is held; with 3 components and 10 scenes this makes 30 Update
        /// calls.
        /// </summary>
        private static void UpdateScenes()
        {
            foreach (SceneComponent component in mySceneComponents)
                foreach (Scene scene in myScenes.Values)
                    component.Update(scene);
        }

        /// <summary>
        /// Runs under the same lock as OnResponse; unlike OnResponse, it catches no exception.
        /// </summary>
        private static void OnEventStreamChange(object sender, EventStreamEventArgs args)
        {
            EventStreamResponse response = args.Payload;
            try
            {
                myLock.Enter();
                switch (response.EventType)
                {
                    case EventStreamType.SceneActivated:
                    case EventStreamType.SceneDeactived:
                        Scene scene;
                        // An unknown scene gets the event's scene or an empty Scene with only the
                        // ID, so its name stays null until a GetScenes reply; a known scene keeps
                        // its name.
                        if (!myScenes.TryGetValue(response.ID, out scene))
                        {
                            scene = ((EventStreamSceneResponse)response).Scene != null ? ((EventStreamSceneResponse)response).Scene : new Scene();
                            scene.ID = response.ID;
                            myScenes[scene.ID] = scene;
                        }
                        scene.IsActive = CrestronSimplPlusHelper.ToCrestronBool(response.EventType == EventStreamType.SceneActivated);
                        foreach (SceneComponent component in mySceneComponents)
                            component.Update(scene);
                        break;
                    case EventStreamType.BatteryAlert:
                        // The alert's own data is not used; the whole shade list is fetched again
                        // and its reply updates every shade component.
                        Send(ProtocolRequestUtil.GetShades(IPAddress));
                        break;
                    case EventStreamType.MotionStarted:
                    case EventStreamType.MotionStopped:
                    case EventStreamType.ShadeOnline:
                    case EventStreamType.ShadeOffline:
                        foreach (ShadeComponent component in myShadeComponents)
                            component.Update((EventStreamShadeResponse)response);
                        break;
                }
            }
            finally
            {
                myLock.Leave();
            }
        }

        /// <summary>
        /// Errors are only logged; the stream is not restarted here.
        /// </summary>
        private static void OnEventStreamError(object sender, StringEventArgs args)
        {
            ErrorLog.Error(String.Format("GatewayComponent: {0}", args.Payload));
        }
    }
}
