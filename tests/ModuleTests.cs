using System;
using System.IO;
using System.Linq;
using System.Threading;
using CCI.SimplSharp.Library.Web.Http;
using Example;
using Newtonsoft.Json;
using SytaRa.PowerViewGen3.CommLib.Components;
using SytaRa.PowerViewGen3.CommLib.Models;
using SytaRa.PowerViewGen3.CommLib.Utilites;
using Xunit;

namespace Tests
{
    public class GatewayTests : HubTest
    {
        [Fact]
        public void StartFeedsEveryModuleWhicheverStartsFirst()
        {
            // The scene and shade modules register before the lists come.
            SimplProgram program = new SimplProgram(IPAddress, "11,12", "21");
            // Scene string outputs are indexed from 0 by slot: output 0 is slot 1 with scene 11
            // (Morning), and output 1 is slot 2 with scene 12 (Evening).
            WaitFor(() => program.Scenes.m_StringOutputList[1].Value == "Evening" && program.Shades[21].m_StringOutputList[8].Value == "Living Left");
            Assert.Equal("Morning", program.Scenes.m_StringOutputList[0].Value);
            Assert.Equal(50, program.Shades[21].m_AnalogOutputList[0].Value);
            Assert.Equal(3, program.Shades[21].m_AnalogOutputList[7].Value);
            Assert.Equal(1, program.Shades[21].m_DigitalOutputList[0].Value);
            // The id request is expected by the time the lists are in; the active-scene and
            // event-stream requests may come later, hence the wait.
            Assert.Contains("GET /home/id", Requests);
            WaitFor(() => Requests.Contains("GET /home/scenes/active") && Requests.Contains("GET /home/events"));

            // A module that starts after the lists came still gets them.
            program.AddShade(22);
            // No wait here: the name is expected to be set as the module starts, from the list
            // already received.
            Assert.Equal("Living Right", program.Shades[22].m_StringOutputList[8].Value);
        }

        [Fact]
        public void GetRoomsThroughTheClientReadsRooms()
        {
            HttpResponse reply = null;
            ManualResetEvent done = new ManualResetEvent(false);
            // ProtocolRequestUtil.GetRooms is expected to put the request type in UserState, which
            // the client copies onto the reply.
            new HttpClient().DispatchAsync(ProtocolRequestUtil.GetRooms(IPAddress), delegate(HttpResponse response)
            {
                reply = response;
                done.Set();
            });
            // The callback runs on a pool thread, so the reply is read only after the event is
            // set, within the same five seconds WaitFor allows.
            Assert.True(done.WaitOne(5000));

            Room room = JsonConvert.DeserializeObject<Room[]>(reply.ContentString).Single();
            Assert.Equal(ProtocolRequestUtil.ProtocolRequestType.GetRooms, reply.UserState);
            Assert.Equal(1u, room.ID);
            Assert.Equal("Living Room", room.Name);
        }
    }

    public class SceneTests : HubTest
    {
        [Fact]
        public void PushActivatesSlotSceneAndFeedbackFollowsHub()
        {
            SimplProgram program = new SimplProgram(IPAddress, "11,12,12", "");
            // Scene 11 is active in the hub's data, 12 is not; slots 2 and 3 both follow 12.
            WaitFor(() => program.Scenes.m_StringOutputList[2].Value == "Evening" && program.Scenes.m_DigitalOutputList[0].Value == 1);
            Assert.Equal(0, program.Scenes.m_DigitalOutputList[1].Value);

            // A scene list that comes after the active scene list keeps the active state.
            GatewayComponent.Send(ProtocolRequestUtil.GetScenes(IPAddress));
            // The trailing space leaves out GET /home/scenes/active, so three parts mean two
            // scene-list requests: the one at start and the one just sent.
            WaitFor(() => Requests.Split("GET /home/scenes ").Length == 3);
            // Gives the second list time to be applied before checking that slot 1 stayed active.
            Thread.Sleep(300);
            Assert.Equal(1, program.Scenes.m_DigitalOutputList[0].Value);

            // Commands number slots from 1: slot 2 holds scene 12, so slots 2 and 3, at digital
            // outputs 1 and 2, both go to 1.
            program.Handle("scene 2");
            WaitFor(() => program.Scenes.m_DigitalOutputList[1].Value == 1 && program.Scenes.m_DigitalOutputList[2].Value == 1);
            Assert.Contains("POST /home/scenes/12/activate", Requests);

            Hub.Send("{\"evt\":\"scene-deactivated\",\"id\":12}");
            WaitFor(() => program.Scenes.m_DigitalOutputList[1].Value == 0);
        }

        [Fact]
        public void FailedActivationGoesToErrorLog()
        {
            StringWriter errors = new StringWriter();
            TextWriter console = Console.Error;
            TextWriter log = TextWriter.Synchronized(errors);
            // The stub ErrorLog writes to standard error, so redirecting it captures the failure.
            // The synchronized writer locks on itself while writing, so the lock below keeps a
            // write from running during ToString.
            Console.SetError(log);
            try
            {
                SimplProgram program = new SimplProgram(IPAddress, "11", "");
                // Slot 2 was left unset.
                program.Handle("scene 2");
                WaitFor(delegate
                {
                    lock (log)
                        return errors.ToString().Contains("SetActiveScene failed: 404");
                });
                Assert.Contains("POST /home/scenes/0/activate", Requests);
            }
            finally
            {
                // Restored even when the test fails, since the tests that follow share the
                // console.
                Console.SetError(console);
            }
        }
    }

    public class ShadeTests : HubTest
    {
        private SimplProgram StartShades()
        {
            SimplProgram program = new SimplProgram(IPAddress, "", "21,22");
            WaitFor(() => program.Shades[21].m_StringOutputList[8].Value == "Living Left" && program.Shades[22].m_StringOutputList[8].Value == "Living Right");
            return program;
        }

        [Fact]
        public void SubmitMovesToStagedPositions()
        {
            SimplProgram program = StartShades();
            // Staging only: the 200 ms pause shows that no POST goes out before submit.
            program.Handle("shade 21 primary 40");
            Thread.Sleep(200);
            Assert.DoesNotContain("POST", Requests);

            program.Handle("shade 21 submit");
            // 40 percent goes out as the fraction 0.4, for shade 21 alone.
            WaitFor(() => Requests.Contains("POST /home/shades/positions?ids=21 {\"positions\":{\"primary\":0.4}}"));
            // Digital output 1 rises while the shade moves and falls when it stops; meanwhile
            // analog 3 holds the target and analog 6 the hub's eta in seconds, 4 in the event test
            // below.
            WaitFor(() => program.Shades[21].m_DigitalOutputList[1].Value == 1);
            Assert.Equal(40, program.Shades[21].m_AnalogOutputList[3].Value);
            Assert.Equal(1, program.Shades[21].m_AnalogOutputList[6].Value);
            WaitFor(() => program.Shades[21].m_DigitalOutputList[1].Value == 0);
            Assert.Equal(40, program.Shades[21].m_AnalogOutputList[0].Value);
            // Shade 22 was not staged, so its target stays 0.
            Assert.Equal(0, program.Shades[22].m_AnalogOutputList[3].Value);
        }

        [Fact]
        public void StopReachesHub()
        {
            SimplProgram program = StartShades();
            program.Handle("shade 22 stop");
            WaitFor(() => Requests.Contains("POST /home/shades/stop?ids=22"));
        }

        [Fact]
        public void FeedbackFollowsListAndEvents()
        {
            SimplProgram program = StartShades();
            // 22's primary position is null in the hub's data.
            Assert.Equal(1, program.Shades[21].m_DigitalOutputList[0].Value);
            Assert.Equal(0, program.Shades[22].m_DigitalOutputList[0].Value);
            Hub.Send("{\"evt\":\"shade-online\",\"id\":22}");
            WaitFor(() => program.Shades[22].m_DigitalOutputList[0].Value == 1);

            // A battery alert fetches the list again, which keeps the motion that an event started.
            Hub.Send("{\"evt\":\"motion-started\",\"id\":21,\"targetPositions\":{\"primary\":0.9,\"secondary\":0,\"tilt\":0,\"etaInSeconds\":4}}");
            WaitFor(() => program.Shades[21].m_DigitalOutputList[1].Value == 1);
            Hub.Send("{\"evt\":\"battery-alert\",\"id\":21}");
            // The refetched list has 22's position null again, so 22 dropping to 0 shows the new
            // list was applied; shade 21's motion, target 90 and eta 4 from the event must survive
            // it.
            WaitFor(() => program.Shades[22].m_DigitalOutputList[0].Value == 0);
            Assert.Equal(1, program.Shades[21].m_DigitalOutputList[1].Value);
            Assert.Equal(90, program.Shades[21].m_AnalogOutputList[3].Value);
            Assert.Equal(4, program.Shades[21].m_AnalogOutputList[6].Value);
        }
    }
}
