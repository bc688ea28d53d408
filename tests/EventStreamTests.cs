/*
 * Plays the hub by hand with a TcpListener and first checks the request line that HttpEventStream
 * sends. It then answers with an HTTP header and a run of lines: a JSON object split over two
 * writes, two lines that are not JSON, a scene event and an event of an unknown kind. The test
 * expects three events in order and a single error.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using SytaRa.PowerViewGen3.CommLib.EventSupport;
using SytaRa.PowerViewGen3.CommLib.Http;
using SytaRa.PowerViewGen3.CommLib.Models;
using Xunit;

namespace Tests
{
    public class EventStreamTests
    {
        [Fact]
        public void LinesAreJoinedFilteredAndReadByEvt()
        {
            TcpListener listener = new TcpListener(System.Net.IPAddress.Parse("127.0.0.2"), 80);
            listener.Start();
            List<EventStreamResponse> events = new List<EventStreamResponse>();
            List<string> errors = new List<string>();
            HttpEventStream stream = new HttpEventStream("127.0.0.2");
            stream.OnEventStreamChange += delegate(object sender, EventStreamEventArgs args) { lock (events) events.Add(args.Payload); };
            // The error handler shares the events lock, so both lists are filled under one lock
            // from the stream's threads.
            stream.OnError += delegate(object sender, CCI.SimplSharp.Library.Components.EventArguments.StringEventArgs args) { lock (events) errors.Add(args.Payload); };
            try
            {
                stream.Start();
                using (TcpClient hub = listener.AcceptTcpClient())
                {
                    NetworkStream network = hub.GetStream();
                    Assert.Equal("GET /home/events HTTP/1.1", new StreamReader(network).ReadLine());
                    Write(network, "HTTP/1.1 200 OK\r\n\r\n{\"evt\":\"motion-started\",\"id\":21,\"targetPo");
                    // The pause lets the first half of the shade event arrive on its own, so the
                    // stream must hold the partial line until the rest comes.
                    Thread.Sleep(200);
                    Write(network, "sitions\":{\"primary\":0.4}}\nnot json\n{bad\n" +
                        "{\"evt\":\"scene-activated\",\"id\":12,\"scene\":{\"id\":12,\"ptName\":\"Evening\"}}\n{\"evt\":\"hub-restarted\",\"id\":1}\n");
                    // Three events are expected, though two lines are not JSON; the last assert
                    // expects only one of them to raise OnError.
                    HubTest.WaitFor(delegate { lock (events) return events.Count == 3; });
                }
            }
            finally
            {
                stream.Dispose();
                listener.Stop();
            }

            Assert.Equal(0.4f, Assert.IsType<EventStreamShadeResponse>(events[0]).TargetPositions.Primary);
            Assert.Equal(EventStreamType.MotionStarted, events[0].EventType);
            Assert.Equal("Evening", Assert.IsType<EventStreamSceneResponse>(events[1]).Scene.Name);
            Assert.IsType<EventStreamResponse>(events[2]);
            Assert.Equal(EventStreamType.Unknown, events[2].EventType);
            Assert.Contains("DeserializeObject", Assert.Single(errors));
        }

        private static void Write(NetworkStream network, string text)
        {
            byte[] data = Encoding.UTF8.GetBytes(text);
            network.Write(data, 0, data.Length);
        }
    }
}
