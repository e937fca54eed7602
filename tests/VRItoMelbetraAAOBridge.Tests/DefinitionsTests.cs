/*
 * Tests the process-wide Definitions object: how aircraft titles map to display and radio
 * profiles, how profiles are replaced and deleted, and how WriteXML writes the config, rotates its
 * backups and copes with a failed write. xUnit builds a new test class for each test, so the
 * constructor resets the singleton every time and each test starts with only the default profile
 * defDp. The file tests read the written XML back with their own XmlSerializer, so they check what
 * a later load would get rather than what Definitions holds in memory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using VRItoMelbetraAAOBridge.Settings;
using Xunit;

namespace VRItoMelbetraAAOBridge.Tests
{
    public class DefinitionsTests
    {
        private readonly Definitions defs = Definitions.Instance;

        public DefinitionsTests()
        {
            TestSetup.FreshParameters();
        }

        private static DisplayProfile NewProfile(string name)
        {
            // Only description and the top-left line tell these profiles apart; the fresh Guid is
            // what AddProfile and the mappings go by.
            return new DisplayProfile { guid = Guid.NewGuid(), description = name, MainDisplayTopLeft = name, MainDisplayTopRight = "", MainDisplayBottomLeft = "", MainDisplayBottomRight = "" };
        }

        private Parameters ReadBack(string file)
        {
            using (StreamReader reader = new StreamReader(file))
            {
                return (Parameters)new XmlSerializer(typeof(Parameters)).Deserialize(reader);
            }
        }

        [Fact]
        public void MappingsUpsertByTitleAndFallBack()
        {
            DisplayProfile first = NewProfile("first"), second = NewProfile("second");
            defs.AddProfile(first);
            defs.AddProfile(second);
            RadioProfile radio = new RadioProfile { guid = Guid.NewGuid(), description = "radio" };
            defs.AddRadio(radio);

            // A second mapping for the same title replaces the first instead of adding one, as the
            // counts of 1 and 0 below show.
            defs.AddDisplayMapping("Cub", first.guid);
            defs.AddDisplayMapping("Cub", second.guid);
            defs.AddRadioMapping("Cub", radio.guid);

            Assert.Same(second, defs.GetProfileForAircraft("Cub"));
            Assert.Equal(1, defs.GetNumberOfProfileMappings(second.guid));
            Assert.Equal(0, defs.GetNumberOfProfileMappings(first.guid));
            // An unmapped title falls back to defDp for displays but gives null for radios.
            Assert.Same(defs.defDp, defs.GetProfileForAircraft("Jet"));
            Assert.Same(radio, defs.GetRadioForAircraft("Cub"));
            Assert.Null(defs.GetRadioForAircraft("Jet"));

            defs.RemoveRadioMapping("Cub", radio.guid);
            Assert.Null(defs.GetRadioForAircraft("Cub"));
        }

        [Fact]
        public void AddingAnEqualProfileReplacesIt()
        {
            DisplayProfile p = NewProfile("old");
            defs.AddProfile(p);
            DisplayProfile edited = NewProfile("new");
            // Same guid in a new object: AddProfile swaps it in, so the count stays at 2, defDp
            // plus this one.
            edited.guid = p.guid;

            defs.AddProfile(edited);

            Assert.Same(edited, defs.GetProfile(p.guid));
            Assert.Equal(2, defs.GetAllProfiles().Count);
        }

        [Fact]
        public void DeletingAProfileDropsItsMappings()
        {
            DisplayProfile p = NewProfile("p");
            defs.AddProfile(p);
            RadioProfile radio = new RadioProfile { guid = Guid.NewGuid(), description = "radio" };
            defs.AddRadio(radio);
            defs.AddDisplayMapping("Cub", p.guid);
            defs.AddRadioMapping("Cub", radio.guid);

            defs.DeleteProfile(p.guid);
            defs.DeleteRadio(radio.guid);

            Assert.Equal(0, defs.GetNumberOfProfileMappings(p.guid));
            Assert.Equal(0, defs.GetNumberOfRadioMappings(radio.guid));
            // After deletion GetProfile falls back to defDp, while GetRadio gives null.
            Assert.Same(defs.defDp, defs.GetProfile(p.guid));
            Assert.Null(defs.GetRadio(radio.guid));
        }

        [Fact]
        public void WriteXmlKeepsThreeBackupsNewestFirst()
        {
            // Backups left in the same temp folder by earlier tests would change which file holds
            // which port.
            foreach (string f in Directory.GetFiles(defs.configPath, "*.xml"))
                File.Delete(f);

            // Five writes with ports 1 to 5. The asserts show the newest port in the main file, 4
            // in _1, 2 in _3 and no _4, so only three backups are kept, newest first.
            for (int port = 1; port <= 5; port++)
            {
                defs.WebApiPort = port;
                defs.WriteXML();
            }

            Assert.Equal(5, ReadBack(defs.configFile).webApiPort);
            Assert.Equal(4, ReadBack(Path.Combine(defs.configPath, "MelbetraVriBridgeProfile_1.xml")).webApiPort);
            Assert.Equal(2, ReadBack(Path.Combine(defs.configPath, "MelbetraVriBridgeProfile_3.xml")).webApiPort);
            Assert.False(File.Exists(Path.Combine(defs.configPath, "MelbetraVriBridgeProfile_4.xml")));
        }

        [Fact]
        public void AFailedWriteKeepsTheData()
        {
            string configFile = defs.configFile;
            // A folder that doesn't exist makes the write fail; the test passes only if WriteXML
            // keeps that failure to itself, since an exception would end the test.
            defs.configFile = Path.Combine(defs.configPath, "missing", "profile.xml");
            try
            {
                defs.WriteXML();
            }
            finally
            {
                // Restored in finally, so later tests write to the temp config file even if the
                // write threw.
                defs.configFile = configFile;
            }

            // The in-memory data is untouched: there is still only defDp, and the port is 9080,
            // the value a fresh Parameters holds.
            Assert.Single(defs.GetAllProfiles());
            Assert.Equal(9080, defs.WebApiPort);
        }

        [Fact]
        public void TheWrittenFileReadsBackWithDevicesProfilesAndRadioProfiles()
        {
            Device device = new Device { devtype = DEVICE_TYPE.MCP_COMBO_II_BOEING, DeviceName = "MCP", ComPort = "COM3", Channel = 2 };
            // Both Initialize calls are needed for what is read back below: the 86 buttons and the
            // radio page at index 9.
            device.InitializeRadios();
            device.InitializeButtons();
            defs.VriDevices.Add(device);
            DisplayProfile p = NewProfile("p");
            p.Pages = new List<Guid> { defs.defDp.guid };
            defs.AddProfile(p);
            defs.AddDisplayMapping("Cub", p.guid);
            // A radio profile as "Save new" makes it, its cursor events changed in place as
            // EditCursorEvents changes them.
            Device template = new Device { devtype = DEVICE_TYPE.MCP_COMBO_II_BOEING };
            template.InitializeRadios();
            RadioProfile radio = new RadioProfile { guid = Guid.NewGuid(), description = "radio", RadioDisplay = template.RadioDisplay };
            // Page 0 gets a single plus event. Page 6 and the swap event keep what
            // InitializeRadios gave them, which the last asserts compare.
            radio.RadioDisplay[0].CursorPosPlusEvents.Clear();
            radio.RadioDisplay[0].CursorPosPlusEvents.Add("(>K:COM_RADIO_WHOLE_INC)");
            defs.AddRadio(radio);

            defs.WriteXML();
            Parameters read = ReadBack(defs.configFile);

            Device readDevice = Assert.Single(read.vriDevices);
            Assert.Equal("COM3", readDevice.ComPort);
            Assert.Equal(2, readDevice.Channel);
            Assert.Equal(86, readDevice.buttons.Count);
            // The device's radio pages and button table survive the round trip, along with its
            // port and channel.
            Assert.Equal(device.RadioDisplay[0].CursorPosPlusEvents, readDevice.RadioDisplay[0].CursorPosPlusEvents);
            Assert.Equal(device.RadioDisplay[9].Line2, readDevice.RadioDisplay[9].Line2);
            // Index 1, because the default profile sits at index 0 of displayProfiles.
            Assert.Equal(new[] { defs.defDp.guid }, read.displayProfiles[1].Pages);
            Assert.Equal(p.guid, read.profileMappings[0].profileGuid);
            RadioProfile readRadio = Assert.Single(read.radioProfiles);
            Assert.Equal(radio.guid, readRadio.guid);
            Assert.Equal(10, readRadio.RadioDisplay.Count);
            Assert.Equal(new[] { "(>K:COM_RADIO_WHOLE_INC)" }, readRadio.RadioDisplay[0].CursorPosPlusEvents);
            Assert.Equal(radio.RadioDisplay[6].CursorPosMinusEvents, readRadio.RadioDisplay[6].CursorPosMinusEvents);
            Assert.Equal("(>K:COM_STBY_RADIO_SWAP)", readRadio.RadioDisplay[0].SwapEvent);
        }
    }
}
