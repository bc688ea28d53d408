// The SIMPL program's part and no more: it creates the user modules as the processor would, sets
// their parameters, runs their initialisation and FunctionMain, and pushes the inputs that typed
// lines name, as a touch panel would.
using System;
using System.Collections.Generic;
using Crestron.Logos.SplusObjects;
using UserModule_SYTARA_POWERVIEWGEN3_GATEWAY;
using UserModule_SYTARA_POWERVIEWGEN3_SCENECONTROL;
using UserModule_SYTARA_POWERVIEWGEN3_SHADECONTROL;

namespace Example
{
    public class SimplProgram
    {
        private static readonly string[] Positions = { "primary", "secondary", "tilt" };

        public UserModuleClass_SYTARA_POWERVIEWGEN3_GATEWAY Gateway;
        public UserModuleClass_SYTARA_POWERVIEWGEN3_SCENECONTROL Scenes;
        public Dictionary<uint, UserModuleClass_SYTARA_POWERVIEWGEN3_SHADECONTROL> Shades = new Dictionary<uint, UserModuleClass_SYTARA_POWERVIEWGEN3_SHADECONTROL>();

        /// <summary>
        /// Starts the gateway module, the scene module (slots 1.. take sceneIDs, a comma list of up
        /// to ten) and a shade module for each of shadeIDs; the hub's replies reach them whenever
        /// they come.
        /// </summary>
        public SimplProgram(string hubIP, string sceneIDs, string shadeIDs)
        {
            Gateway = new UserModuleClass_SYTARA_POWERVIEWGEN3_GATEWAY("Gateway", "", CrestronStringEncoding.eEncodingASCII);
            Gateway.LogosSplusInitialize();
            ((StringParameter)Gateway.m_ParameterList[10]).Value = hubIP;
            Start(Gateway);

            Scenes = new UserModuleClass_SYTARA_POWERVIEWGEN3_SCENECONTROL("Scenes", "", CrestronStringEncoding.eEncodingASCII);
            Scenes.LogosSplusInitialize();
            string[] ids = sceneIDs.Split(',', StringSplitOptions.RemoveEmptyEntries);
            for (uint slot = 1; slot <= ids.Length; slot++)
                ((UIntParameter)Scenes.m_ParameterList[9 + slot]).Value = uint.Parse(ids[slot - 1]);
            Start(Scenes);

            foreach (string id in shadeIDs.Split(',', StringSplitOptions.RemoveEmptyEntries))
                AddShade(uint.Parse(id));
        }

        public static void Main(string[] args)
        {
            SimplProgram program = new SimplProgram(args[0], args[1], args[2]);
            string line;
            while ((line = Console.ReadLine()) != null && line != "quit")
            {
                try
                {
                    program.Handle(line);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("{0}: {1}", line, ex.Message);
                }
            }
        }

        /// <summary>
        /// Starts a shade module, named Shade&lt;id&gt;, for the shade with this id.
        /// </summary>
        public void AddShade(uint id)
        {
            UserModuleClass_SYTARA_POWERVIEWGEN3_SHADECONTROL shade = new UserModuleClass_SYTARA_POWERVIEWGEN3_SHADECONTROL("Shade" + id, "", CrestronStringEncoding.eEncodingASCII);
            shade.LogosSplusInitialize();
            ((UIntParameter)shade.m_ParameterList[10]).Value = id;
            Shades.Add(id, shade);
            Start(shade);
        }

        /// <summary>
        /// "scene N" pushes SCENE_ACTIVE[N]; "shade ID primary|secondary|tilt V" changes that
        /// input; "shade ID submit" and "shade ID stop" push those inputs.
        /// </summary>
        public void Handle(string line)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 2 && words[0] == "scene")
                Scenes.m_DigitalInputList[uint.Parse(words[1]) - 1].Push();
            else if (words.Length == 3 && words[0] == "shade" && (words[2] == "submit" || words[2] == "stop"))
                Shades[uint.Parse(words[1])].m_DigitalInputList[words[2] == "submit" ? 0u : 1u].Push();
            else if (words.Length == 4 && words[0] == "shade" && Array.IndexOf(Positions, words[2]) >= 0)
                Shades[uint.Parse(words[1])].m_AnalogInputList[(uint)Array.IndexOf(Positions, words[2])].Change(ushort.Parse(words[3]));
            else
                Console.WriteLine("Unknown: {0}", line);
        }

        private static void Start(SplusObject module)
        {
            module.LogosSimplSharpInitialize();
            module.FunctionMain(null);
        }
    }
}
