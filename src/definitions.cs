using System.Windows;

namespace VRItoMelbetraAAOBridge {
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using VRItoMelbetraAAOBridge.Helpers;

    /// <summary>
    /// LISTEND comes last and reads as a count or end marker rather than a mode.
    /// </summary>
    public enum RADIOPANEL_MODE { COM1, COM2, NAV1, NAV2, ADF, ADF2, DME1, DME2, TRN, TRN2, LISTEND }
    public enum DEVICE_TYPE { MCP_COMBO_II_BOEING, MCP_COMBO_I }
}
