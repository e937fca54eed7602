/*
 * Holds all the settings that Definitions saves as XML in one object. XmlSerializer runs the
 * constructor before filling in elements, so any element missing from the file keeps these
 * defaults. The list properties start null, and Definitions.ReadXML or VriDevices creates them.
 */
using System.Collections.Generic;

namespace VRItoMelbetraAAOBridge.Settings {
    /**
     * Serialized Settings
     */
    public class Parameters {
        public int webApiSetID { get; set; }
        public string webApiIP { get; set; }
        public int webApiPort { get; set; }
        public int fastTurnTimeout { get; set; }
        public List<Device> vriDevices { get; set; }
        public List<DisplayProfile> displayProfiles { get; set; }
        public List<RadioProfile> radioProfiles { get; set; }
        public List<DisplayAircraftMapping> profileMappings { get; set; }
        public List<RadioAircraftMapping> radioMappings { get; set; }
        public Parameters() {
            // Default Settings
            webApiSetID = 400;
            webApiIP = "127.0.0.1";
            webApiPort = 9080;
            fastTurnTimeout = 150;
        }
    }
}
