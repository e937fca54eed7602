using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using VRItoMelbetraAAOBridge.Settings;

// Definitions is one instance for the whole process, so the tests take turns.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace VRItoMelbetraAAOBridge.Tests
{
    static class TestSetup
    {
        /// <summary>
        /// Runs before any test, so Definitions keeps its config and logs in a temp folder.
        /// </summary>
        [ModuleInitializer]
        internal static void PointConfigAtTemp()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Directory.CreateTempSubdirectory("vribridge").FullName);
        }

        /// <summary>
        /// Gives Definitions the parameters that ReadXML makes for an empty config; ReadXML itself
        /// names a WPF MessageBox, which the plain runtime can't compile.
        /// </summary>
        internal static Parameters FreshParameters()
        {
            Parameters p = new Parameters();
            p.vriDevices = new List<Device>();
            p.displayProfiles = new List<DisplayProfile> { Definitions.Instance.defDp };
            p.radioProfiles = new List<RadioProfile>();
            p.profileMappings = new List<DisplayAircraftMapping>();
            p.radioMappings = new List<RadioAircraftMapping>();
            typeof(Definitions).GetField("parameters", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Definitions.Instance, p);
            return p;
        }
    }
}
