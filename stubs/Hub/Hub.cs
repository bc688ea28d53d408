// Stand-in for the shade hub, a device: serves its data file (shades, scenes and rooms in the
// hub's JSON shape) and its state over HTTP on port 80 of the address it is given, holds the event
// stream open, prints each request it gets as "<METHOD> <path?query> <body>", and sends each line
// typed on its standard input into the event stream as it is.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace HubStandIn
{
    public class Hub
    {
        private const int FullMoveInSeconds = 10;
        private readonly HttpListener myListener = new HttpListener();
        private readonly List<Stream> myStreams = new List<Stream>();
        private readonly object myLock = new object();
        private readonly JObject myData;
        private readonly TextWriter myLog;

        public Hub(string listenIP, string dataFile, TextWriter log)
        {
            myData = JObject.Parse(File.ReadAllText(dataFile));
            if (myData["activeScenes"] == null)
                myData["activeScenes"] = new JArray();
            myLog = log;
            myListener.Prefixes.Add(String.Format("http://{0}:80/", listenIP));
        }

        public static void Main(string[] args)
        {
            Hub hub = new Hub(args[0], args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "hub.json"), Console.Out);
            hub.Start();
            Console.WriteLine("Hub stand-in on {0} port 80", args[0]);
            string line;
            while ((line = Console.ReadLine()) != null)
                hub.Send(line);
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start()
        {
            myListener.Start();
            myListener.BeginGetContext(OnContext, null);
        }

        public void Stop()
        {
            myListener.Close();
        }

        /// <summary>
        /// Sends one line to every open event stream.
        /// </summary>
        public void Send(string line)
        {
            byte[] data = Encoding.UTF8.GetBytes(line + "\n");
            lock (myLock)
            {
                foreach (Stream stream in myStreams.ToArray())
                {
                    try
                    {
                        stream.Write(data, 0, data.Length);
                        stream.Flush();
                    }
                    catch (Exception)
                    {
                        myStreams.Remove(stream);
                    }
                }
            }
        }

        private void OnContext(IAsyncResult result)
        {
            HttpListenerContext context;
            try
            {
                context = myListener.EndGetContext(result);
                myListener.BeginGetContext(OnContext, null);
            }
            catch (Exception)
            {
                return;
            }
            string body = new StreamReader(context.Request.InputStream).ReadToEnd();
            myLog.WriteLine("{0} {1} {2}", context.Request.HttpMethod, context.Request.Url.PathAndQuery, body);
            lock (myLock)
                Serve(context, context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath, body);
        }

        private void Serve(HttpListenerContext context, string request, string body)
        {
            string[] path = request.Split('/');
            string ids = context.Request.QueryString["ids"];
            JArray scenes = (JArray)myData["scenes"];
            JToken shade = ids == null ? null : myData["shades"].FirstOrDefault(s => (string)s["id"] == ids);

            if (request == "GET /home/events")
            {
                context.Response.SendChunked = true;
                myStreams.Add(context.Response.OutputStream);
            }
            else if (request == "GET /home/id")
                Reply(context, 200, new JObject(new JProperty("id", myData["id"])));
            else if (request == "GET /home/rooms" || request == "GET /home/shades" || request == "GET /home/scenes")
                Reply(context, 200, myData[path[2]]);
            else if (request == "GET /home/scenes/active")
                Reply(context, 200, new JArray(scenes.Where(s => myData["activeScenes"].Any(a => (uint)a == (uint)s["id"]))));
            else if (request.StartsWith("POST /home/scenes/") && path.Length == 5 && path[4] == "activate")
            {
                JToken scene = scenes.FirstOrDefault(s => (string)s["id"] == path[3]);
                if (scene == null)
                {
                    Reply(context, 404, null);
                    return;
                }
                ((JArray)myData["activeScenes"]).Add(scene["id"]);
                Event("scene-activated", scene["id"], "scene", scene);
                Reply(context, 200, scene);
            }
            else if (request == "POST /home/shades/positions" && shade != null)
            {
                JObject target = (JObject)shade["positions"].DeepClone();
                double distance = 0;
                foreach (JProperty position in ((JObject)JObject.Parse(body)["positions"]).Properties())
                {
                    distance = Math.Max(distance, Math.Abs((double)position.Value - ((double?)target[position.Name] ?? 0)));
                    target[position.Name] = position.Value;
                }
                target["etaInSeconds"] = (int)Math.Ceiling(distance * FullMoveInSeconds);
                target["fullMoveInSeconds"] = FullMoveInSeconds;
                Event("motion-started", shade["id"], "targetPositions", target);
                Reply(context, 200, target);
                // The move ends a moment later, at the target.
                System.Threading.Tasks.Task.Delay(1000).ContinueWith(delegate
                {
                    lock (myLock)
                    {
                        foreach (string name in new string[] { "primary", "secondary", "tilt" })
                            shade["positions"][name] = target[name];
                        Event("motion-stopped", shade["id"], "currentPositions", shade["positions"]);
                    }
                });
            }
            else if (request == "POST /home/shades/stop" && shade != null)
            {
                Event("motion-stopped", shade["id"], "currentPositions", shade["positions"]);
                Reply(context, 200, shade);
            }
            else
                Reply(context, 404, null);
        }

        private void Event(string evt, JToken id, string name, JToken value)
        {
            JObject json = new JObject(new JProperty("evt", evt), new JProperty("isoDate", DateTime.UtcNow.ToString("o")), new JProperty("id", id), new JProperty(name, value));
            Send(json.ToString(Formatting.None));
        }

        private static void Reply(HttpListenerContext context, int code, JToken body)
        {
            byte[] data = Encoding.UTF8.GetBytes(body == null ? "Not found" : body.ToString(Formatting.None));
            context.Response.StatusCode = code;
            context.Response.ContentType = body == null ? "text/plain" : "application/json";
            context.Response.OutputStream.Write(data, 0, data.Length);
            context.Response.Close();
        }
    }
}
