/*
 * Describes one configured hardware panel and builds the per-model tables that link it to
 * simulator events. Saved settings (model, channel, port, name, auto-connect flag, profile ids)
 * and the radio and button tables are public read/write members, while the live control object and
 * the current radio mode are marked XmlIgnore so XML serialization skips them. InitializeRadios
 * and InitializeButtons fill their tables only for the two MCP combo models and leave them as they
 * were for any other devtype, so devtype must be set before either is called. Merge copies
 * settings from another Device and then rebuilds the radio table. GetButtonId resolves a control
 * string to a numeric id by prefix match against the button table, appending a new entry when
 * nothing matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
namespace VRItoMelbetraAAOBridge
{
    /// <summary>
    /// Public read/write properties and the implicit parameterless constructor let XmlSerializer
    /// write and read an instance; the XmlIgnore attributes below only have effect under that
    /// serializer.
    /// </summary>
    public class Device
    {
        /// <summary>
        /// Model of the panel; it picks which branch InitializeRadios and InitializeButtons run,
        /// and any value other than MCP_COMBO_II_BOEING or MCP_COMBO_I makes both methods leave
        /// their lists untouched.
        /// </summary>
        public DEVICE_TYPE devtype { get; set; }
        /// <summary>
        /// Channel, ComPort, DeviceName and AutoConnect are plain saved settings that Merge copies
        /// one by one from another Device.
        /// </summary>
        public int Channel { get; set; }
        public string ComPort { get; set; }
        public string DeviceName { get; set; }
        public bool AutoConnect { get; set; }

        /// <summary>
        /// Runtime link to the control for this panel; XmlIgnore keeps it out of saved settings, so
        /// on a deserialized Device it stays null until assigned.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public VriDeviceControl myControl;
        /// <summary>
        /// Current radio panel mode, also excluded from XML, so a loaded Device starts with the
        /// enum's zero value rather than the last mode used.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public RADIOPANEL_MODE rMode;

        /// <summary>
        /// One RadioPanelDefinition per RADIOPANEL_MODE, built by InitializeRadios; unlike rMode it
        /// is serialized, so a loaded Device keeps whatever list was saved until InitializeRadios
        /// or Merge replaces it.
        /// </summary>
        public List<RadioPanelDefinition> RadioDisplay { get; set; }
        /// <summary>
        /// Table of control strings and ids used by GetButtonId; its order matters because lookup
        /// takes the first entry whose APIString is a prefix of the incoming string.
        /// </summary>
        public List<DeviceControl> buttons { get; set; }
        /// <summary>
        /// Profile ids are saved with the Device and copied across by Merge; nothing in this class
        /// reads them.
        /// </summary>
        public Guid lastDisplayProfile { get; set; }
        public Guid lastRadioProfile { get; set; }

        /// <summary>
        /// Returns the numeric id for a control string. The list is scanned in order and the first
        /// entry whose APIString is a prefix of ctrStr wins, so for 'MCPSPD +' the earlier 'MCPSPD
        /// +' entry answers before the shorter 'MCPSPD' entry further down. With no match the
        /// string is appended with an id equal to the list length before the add; on an empty list
        /// 'X' gets 0, a following 'Y' gets 1, and asking for 'X' again returns 0.
        /// </summary>
        public int GetButtonId(string ctrStr)
        {
            // A new or deserialized Device may have no list yet; creating one here lets the scan
            // and the append below run without a null check.
            if (buttons == null)
            {
                buttons = new List<DeviceControl>();
            }
            foreach (var v in buttons)
            {
                // Prefix rather than equality, so an incoming string made of a table name followed
                // by extra characters still maps to that table entry.
                if (ctrStr.StartsWith(v.APIString))
                {
                    return v.AssignedID;
                }
            }
            // No prefix matched: register ctrStr itself as a new control so later calls with the
            // same string get the same id back.
            DeviceControl c = new DeviceControl();
            c.APIString = ctrStr;
            // Count is read before Add, so ids from this path follow the list length: on a list
            // built empty they run 0, 1, 2 in the order strings are first seen.
            c.AssignedID = buttons.Count();
            buttons.Add(c);
            return c.AssignedID;
        }
        /// <summary>
        /// Copies the scalar settings and both profile ids from other, then rebuilds the radio
        /// table for the copied devtype. The buttons list, myControl and rMode are not touched, so
        /// this object keeps its own button ids and runtime link.
        /// </summary>
        public void Merge(Device other)
        {
            // Every copied member is a value type or a string, so the two Devices share no mutable
            // state after the copy.
            devtype = other.devtype;
            ComPort = other.ComPort;
            DeviceName = other.DeviceName;
            AutoConnect = other.AutoConnect;
            Channel = other.Channel;
            lastDisplayProfile = other.lastDisplayProfile;
            lastRadioProfile = other.lastRadioProfile;

            // Must follow the devtype copy, because InitializeRadios chooses its table from
            // devtype; for a model with no table, RadioDisplay keeps its previous contents.
            InitializeRadios();


        }
        /// <summary>
        /// For either MCP combo model, replaces RadioDisplay with ten definitions in fixed order:
        /// COM1, COM2, NAV1, NAV2, ADF, ADF2, DME1, DME2, TRN, TRN2. Each takes the mode, two
        /// display lines and, except DME and transponder, a swap event, then gets knob step events
        /// and for some modes an aux event. Display values are written as simulator variables
        /// followed by operators, so 'X 1000000 /' divides X by 1000000, and the text between the !
        /// marks after each value is a printf-style format.
        /// </summary>
        public void InitializeRadios()
        {
            RadioPanelDefinition r;
            // Boeing branch; it ends with a return once its ten entries are added.
            if (devtype == DEVICE_TYPE.MCP_COMBO_II_BOEING)
            {
                // A new list rather than Clear, so a list loaded from XML or held by another
                // reference is left as it was and this Device gets a fresh one.
                this.RadioDisplay = new List<RadioPanelDefinition>();

                // COM1: active and standby frequencies are divided by 1000000 and printed with
                // four decimals, so a value of 118250000 shows as 118.2500; the fourth argument is
                // the COM_STBY_RADIO_SWAP event.
                r = new RadioPanelDefinition(
           RADIOPANEL_MODE.COM1,
           "COM1:  %(A:COM ACTIVE FREQUENCY:1,seconds) 1000000 /%!0.4f!",
           "stby:  %(A:COM STANDBY FREQUENCY:1,seconds) 1000000 /%!0.4f!",
           "(>K:COM_STBY_RADIO_SWAP)"
          );
                // Step events for the increasing direction, fraction step first and whole step
                // second; COM2, NAV1 and NAV2 keep the same order, so a given list index means the
                // same kind of step on each of those radios.
                r.CursorPosPlusEvents = new List<string>();
                r.CursorPosPlusEvents.Add("(>K:COM_RADIO_FRACT_INC)");
                r.CursorPosPlusEvents.Add("(>K:COM_RADIO_WHOLE_INC)");

                // Decrease events mirror the increase list entry for entry, keeping fraction at
                // index 0 and whole at index 1.
                r.CursorPosMinusEvents = new List<string>();
                r.CursorPosMinusEvents.Add("(>K:COM_RADIO_FRACT_DEC)");
                r.CursorPosMinusEvents.Add("(>K:COM_RADIO_WHOLE_DEC)");

                this.RadioDisplay.Add(r);



                // COM2 repeats the COM1 layout with index 2 variables and the COM2 event names.
                r = new RadioPanelDefinition(
                    RADIOPANEL_MODE.COM2,
                    "COM2:  %(A:COM ACTIVE FREQUENCY:2,seconds) 1000000 /%!0.4f!",
                    "stby:  %(A:COM STANDBY FREQUENCY:2,seconds) 1000000 /%!0.4f!",
                    "(>K:COM2_RADIO_SWAP)"
                   );
                r.CursorPosPlusEvents = new List<string>();
                r.CursorPosPlusEvents.Add("(>K:COM2_RADIO_FRACT_INC)");
                r.CursorPosPlusEvents.Add("(>K:COM2_RADIO_WHOLE_INC)");

                r.CursorPosMinusEvents = new List<string>();
                r.CursorPosMinusEvents.Add("(>K:COM2_RADIO_FRACT_DEC)");
                r.CursorPosMinusEvents.Add("(>K:COM2_RADIO_WHOLE_DEC)");

                this.RadioDisplay.Add(r);

                // NAV1 prints three decimals instead of four, so 110500000 shows as 110.500.
                r = new RadioPanelDefinition(
                    RADIOPANEL_MODE.NAV1,
                    "NAV1:  %(A:NAV ACTIVE FREQUENCY:1,seconds) 1000000 /%!0.3f!",
                    "stby:  %(A:NAV STANDBY FREQUENCY:1,seconds) 1000000 /%!0.3f!",
                     "(>K:NAV1_RADIO_SWAP)"
                   );
                r.CursorPosPlusEvents = new List<string>();
                r.CursorPosPlusEvents.Add("(>K:NAV1_RADIO_FRACT_INC)");
                r.CursorPosPlusEvents.Add("(>K:NAV1_RADIO_WHOLE_INC)");

                r.CursorPosMinusEvents = new List<string>();
                r.CursorPosMinusEvents.Add("(>K:NAV1_RADIO_FRACT_DEC)");
                r.CursorPosMinusEvents.Add("(>K:NAV1_RADIO_WHOLE_DEC)");
                // NAV radios also get an aux event, here the VOR1 ident toggle; the COM
                // definitions set none.
                r.AuxEvent = "(>K:RADIO_VOR1_IDENT_TOGGLE)";

                this.RadioDisplay.Add(r);

                r = new RadioPanelDefinition(
                    RADIOPANEL_MODE.NAV2,
                    "NAV2:  %(A:NAV ACTIVE FREQUENCY:2,seconds) 1000000 /%!0.3f!",
                    "stby:  %(A:NAV STANDBY FREQUENCY:2,seconds) 1000000 /%!0.3f!",
                     "(>K:NAV2_RADIO_SWAP)"
                    );
                r.CursorPosPlusEvents = new List<string>();
                r.CursorPosPlusEvents.Add("(>K:NAV2_RADIO_FRACT_INC)");
                r.CursorPosPlusEvents.Add("(>K:NAV2_RADIO_WHOLE_INC)");

                r.CursorPosMinusEvents = new List<string>();
                r.CursorPosMinusEvents.Add("(>K:NAV2_RADIO_FRACT_DEC)");
                r.CursorPosMinusEvents.Add("(>K:NAV2_RADIO_WHOLE_DEC)");
                r.AuxEvent = "(>K:RADIO_VOR2_IDENT_TOGGLE)";

                this.RadioDisplay.Add(r);

                // ADF: both lines compare the standby frequency in Hz with 1400000. When they
                // differ, the first line adds the active frequency divided by 1000 as a four-digit
                // integer and the second shows the standby value the same way, so 350000 prints as
                // 0350; when equal, the first line shows only its label and the second shows the
                // active value, indented by spaces in place of 'stby:'.
                r = new RadioPanelDefinition(
                RADIOPANEL_MODE.ADF,
                "ADF1:  %(A:ADF STANDBY FREQUENCY:1, Hz) 1400000 !=%{if}%(A:ADF ACTIVE FREQUENCY:1, seconds) 1000 /%!04d!{end}",
                "%(A:ADF STANDBY FREQUENCY:1, Hz) 1400000 !=%{if}stby:  %(A:ADF STANDBY FREQUENCY:1, seconds) 1000 /%!04d!{else}      %(A:ADF ACTIVE FREQUENCY:1,seconds) 1000 /%!04d!{end}",
                 "(>K:ADF1_RADIO_SWAP)"
                );
                // ADF steps come in three sizes, 1, 10 and 100, in that order for both directions,
                // giving three positions instead of the two used by COM and NAV.
                r.CursorPosPlusEvents = new List<string>();
                r.CursorPosPlusEvents.Add("(>K:ADF_1_INC)");
                r.CursorPosPlusEvents.Add("(>K:ADF_10_INC)");
                r.CursorPosPlusEvents.Add("(>K:ADF_100_INC)");

                r.CursorPosMinusEvents = new List<string>();
                r.CursorPosMinusEvents.Add("(>K:ADF_1_DEC)");
                r.CursorPosMinusEvents.Add("(>K:ADF_10_DEC)");
                r.CursorPosMinusEvents.Add("(>K:ADF_100_DEC)");
                // Aux event for ADF1 is its ident toggle, set after the step lists like the NAV
                // entries.
                r.AuxEvent = "(>K:RADIO_ADF_IDENT_TOGGLE)";

                this.RadioDisplay.Add(r);

                // ADF2 is the ADF1 layout with index 2 variables and ADF2-prefixed step, swap and
                // ident events.
                r = new RadioPanelDefinition(
                RADIOPANEL_MODE.ADF2,
                "ADF2:  %(A:ADF STANDBY FREQUENCY:2, Hz) 1400000 !=%{if}%(A:ADF ACTIVE FREQUENCY:2, seconds) 1000 /%!04d!{end}",
                "%(A:ADF STANDBY FREQUENCY:2, Hz) 1400000 !=%{if}stby:  %(A:ADF STANDBY FREQUENCY:2, seconds) 1000 /%!04d!{else}      %(A:ADF ACTIVE FREQUENCY:2,seconds) 1000 /%!04d!{end}",
                  "(>K:ADF2_RADIO_SWAP)"
                 );
                r.CursorPosPlusEvents = new List<string>();
                r.CursorPosPlusEvents.Add("(>K:ADF2_1_INC)");
                r.CursorPosPlusEvents.Add("(>K:ADF2_10_INC)");
                r.CursorPosPlusEvents.Add("(>K:ADF2_100_INC)");

                r.CursorPosMinusEvents = new List<string>();
                r.CursorPosMinusEvents.Add("(>K:ADF2_1_DEC)");
                r.CursorPosMinusEvents.Add("(>K:ADF2_10_DEC)");
                r.CursorPosMinusEvents.Add("(>K:ADF2_100_DEC)");
                r.AuxEvent = "(>K:RADIO_ADF2_IDENT_TOGGLE)";
                this.RadioDisplay.Add(r);

                // DME1 has no swap event. The first line shows the NAV1 OBS course as three digits
                // and minutes to go, computed as distance over speed times 60 and capped at 99 by
                // min; for 30 nm at 180 knots that is 30 / 180 * 60 = 10. The second line shows
                // distance with one decimal and the DME speed, printing 0 when the speed is not
                // above 0.
                r = new RadioPanelDefinition(
                RADIOPANEL_MODE.DME1,
                "CRS1 %(A:NAV OBS:1, degrees)%!03d!  %(A:NAV1 DME, nmiles) (A:NAV1 DMESPEED, knots) / 60 * 99 min%!03d!min",
                "%(A:NAV1 DME, nmiles)%!03.1f!nm   %(A:NAV1 DMESPEED, knots) 0 > if{ (A:NAV1 DMESPEED, knots) } els{ 0 }%!03d!kts"
                );
                r.AuxEvent = "(>K:RADIO_DME1_IDENT_TOGGLE)";
                // Events go through SetEvents instead of the two lists; the first two arguments
                // are both the VOR1 OBI increment and the last two both the decrement.
                r.SetEvents(
                    "(>K:VOR1_OBI_INC)",
                     "(>K:VOR1_OBI_INC)",
                     "(>K:VOR1_OBI_DEC)",
                     "(>K:VOR1_OBI_DEC)"
                    );

                this.RadioDisplay.Add(r);


                // DME2 mirrors DME1 with NAV2 variables, OBS index 2, the DME2 ident and the VOR2
                // OBI events.
                r = new RadioPanelDefinition(
                RADIOPANEL_MODE.DME2,
                "CRS2 %(A:NAV OBS:2, degrees)%!03d!  %(A:NAV2 DME, nmiles) (A:NAV2 DMESPEED, knots) / 60 * 99 min%!03d!min",
                "%(A:NAV2 DME, nmiles)%!03.1f!nm   %(A:NAV2 DMESPEED, knots) 0 > if{ (A:NAV2 DMESPEED, knots) } els{ 0 }%!03d!kts"
                );
                r.AuxEvent = "(>K:RADIO_DME2_IDENT_TOGGLE)";
                r.SetEvents(
                    "(>K:VOR2_OBI_INC)",
                     "(>K:VOR2_OBI_INC)",
                     "(>K:VOR2_OBI_DEC)",
                     "(>K:VOR2_OBI_DEC)"
                    );

                this.RadioDisplay.Add(r);

                // TRN: the first line is fixed text and the second splits the transponder code
                // into four single digits with division by powers of ten, flr and remainder; for
                // 7421, 7421 % 1000 = 421, / 100 = 4.21, flr gives 4 for the hundreds field, and
                // 7421 % 10 gives 1 for the last field.
                r = new RadioPanelDefinition(
                  RADIOPANEL_MODE.TRN,
                  "Transponder 1",
                  "   %(A:TRANSPONDER CODE:1, seconds) 1000 / flr %%!1d!  %(A:TRANSPONDER CODE:1, seconds) 1000 % 100 / flr%!1d!  %(A:TRANSPONDER CODE:1, seconds) 100 % 10 / flr%!1d!  %(A:TRANSPONDER CODE:1, seconds) 10 %%!1d!"
                );
                // Four step sizes, 1, 10, 100 and 1000, listed from the smallest, which is the
                // reverse of the left-to-right digit order on the display line.
                r.CursorPosPlusEvents = new List<string>();
                r.CursorPosPlusEvents.Add("(>K:XPNDR_1_INC)");
                r.CursorPosPlusEvents.Add("(>K:XPNDR_10_INC)");
                r.CursorPosPlusEvents.Add("(>K:XPNDR_100_INC)");
                r.CursorPosPlusEvents.Add("(>K:XPNDR_1000_INC)");

                r.CursorPosMinusEvents = new List<string>();
                r.CursorPosMinusEvents.Add("(>K:XPNDR_1_DEC)");
                r.CursorPosMinusEvents.Add("(>K:XPNDR_10_DEC)");
                r.CursorPosMinusEvents.Add("(>K:XPNDR_100_DEC)");
                r.CursorPosMinusEvents.Add("(>K:XPNDR_1000_DEC)");

                this.RadioDisplay.Add(r);

                // TRN2 follows TRN with transponder index 2 and the XPNDR2 events; it is the last
                // of the ten Boeing entries.
                r = new RadioPanelDefinition(
                RADIOPANEL_MODE.TRN2,
                "Transponder 2",
                "   %(A:TRANSPONDER CODE:2, seconds) 1000 / flr %%!1d!  %(A:TRANSPONDER CODE:2, seconds) 1000 % 100 / flr%!1d!  %(A:TRANSPONDER CODE:2, seconds) 100 % 10 / flr%!1d!  %(A:TRANSPONDER CODE:2, seconds) 10 %%!1d!"
                );
                r.CursorPosPlusEvents = new List<string>();
                r.CursorPosPlusEvents.Add("(>K:XPNDR2_1_INC)");
                r.CursorPosPlusEvents.Add("(>K:XPNDR2_10_INC)");
                r.CursorPosPlusEvents.Add("(>K:XPNDR2_100_INC)");
                r.CursorPosPlusEvents.Add("(>K:XPNDR2_1000_INC)");

                r.CursorPosMinusEvents = new List<string>();
                r.CursorPosMinusEvents.Add("(>K:XPNDR2_1_DEC)");
                r.CursorPosMinusEvents.Add("(>K:XPNDR2_10_DEC)");
                r.CursorPosMinusEvents.Add("(>K:XPNDR2_100_DEC)");
                r.CursorPosMinusEvents.Add("(>K:XPNDR2_1000_DEC)");

                this.RadioDisplay.Add(r);
                // Ends the method with the Boeing table complete.
                return;

            }
            // MCP_COMBO_I builds the same ten modes with the same variables and events; the
            // differences are label text on the ADF lines, 'ADF:   ' in place of 'ADF1:  ' and an
            // extra space after 'ADF2:'.
            if (devtype == DEVICE_TYPE.MCP_COMBO_I)
            {
                // As in the Boeing branch, a fresh list replaces any earlier RadioDisplay.
                this.RadioDisplay = new List<RadioPanelDefinition>();


                // COM1 matches the Boeing COM1 entry, including the four-decimal format and the
                // fraction-then-whole step order.
                r = new RadioPanelDefinition(
                                RADIOPANEL_MODE.COM1,
                                "COM1:  %(A:COM ACTIVE FREQUENCY:1,seconds) 1000000 /%!0.4f!",
                                "stby:  %(A:COM STANDBY FREQUENCY:1,seconds) 1000000 /%!0.4f!",
                                "(>K:COM_STBY_RADIO_SWAP)"
                               );
                r.CursorPosPlusEvents = new List<string>();
                r.CursorPosPlusEvents.Add("(>K:COM_RADIO_FRACT_INC)");
                r.CursorPosPlusEvents.Add("(>K:COM_RADIO_WHOLE_INC)");

                r.CursorPosMinusEvents = new List<string>();
                r.CursorPosMinusEvents.Add("(>K:COM_RADIO_FRACT_DEC)");
                r.CursorPosMinusEvents.Add("(>K:COM_RADIO_WHOLE_DEC)");

                this.RadioDisplay.Add(r);

                // COM2 uses index 2 variables and the COM2 swap and step events.
                r = new RadioPanelDefinition(
                    RADIOPANEL_MODE.COM2,
                    "COM2:  %(A:COM ACTIVE FREQUENCY:2,seconds) 1000000 /%!0.4f!",
                    "stby:  %(A:COM STANDBY FREQUENCY:2,seconds) 1000000 /%!0.4f!",
                    "(>K:COM2_RADIO_SWAP)"
                   );
                r.CursorPosPlusEvents = new List<string>();
                r.CursorPosPlusEvents.Add("(>K:COM2_RADIO_FRACT_INC)");
                r.CursorPosPlusEvents.Add("(>K:COM2_RADIO_WHOLE_INC)");

                r.CursorPosMinusEvents = new List<string>();
                r.CursorPosMinusEvents.Add("(>K:COM2_RADIO_FRACT_DEC)");
                r.CursorPosMinusEvents.Add("(>K:COM2_RADIO_WHOLE_DEC)");

                this.RadioDisplay.Add(r);

                // NAV1 with three decimals and the VOR1 ident as aux event.
                r = new RadioPanelDefinition(
                    RADIOPANEL_MODE.NAV1,
                    "NAV1:  %(A:NAV ACTIVE FREQUENCY:1,seconds) 1000000 /%!0.3f!",
                    "stby:  %(A:NAV STANDBY FREQUENCY:1,seconds) 1000000 /%!0.3f!",
                     "(>K:NAV1_RADIO_SWAP)"
                   );
                r.CursorPosPlusEvents = new List<string>();
                r.CursorPosPlusEvents.Add("(>K:NAV1_RADIO_FRACT_INC)");
                r.CursorPosPlusEvents.Add("(>K:NAV1_RADIO_WHOLE_INC)");

                r.CursorPosMinusEvents = new List<string>();
                r.CursorPosMinusEvents.Add("(>K:NAV1_RADIO_FRACT_DEC)");
                r.CursorPosMinusEvents.Add("(>K:NAV1_RADIO_WHOLE_DEC)");
                r.AuxEvent = "(>K:RADIO_VOR1_IDENT_TOGGLE)";

                this.RadioDisplay.Add(r);

                // NAV2 with index 2 variables and the VOR2 ident as aux event.
                r = new RadioPanelDefinition(
                    RADIOPANEL_MODE.NAV2,
                    "NAV2:  %(A:NAV ACTIVE FREQUENCY:2,seconds) 1000000 /%!0.3f!",
                    "stby:  %(A:NAV STANDBY FREQUENCY:2,seconds) 1000000 /%!0.3f!",
                     "(>K:NAV2_RADIO_SWAP)"
                    );
                r.CursorPosPlusEvents = new List<string>();
                r.CursorPosPlusEvents.Add("(>K:NAV2_RADIO_FRACT_INC)");
                r.CursorPosPlusEvents.Add("(>K:NAV2_RADIO_WHOLE_INC)");

                r.CursorPosMinusEvents = new List<string>();
                r.CursorPosMinusEvents.Add("(>K:NAV2_RADIO_FRACT_DEC)");
                r.CursorPosMinusEvents.Add("(>K:NAV2_RADIO_WHOLE_DEC)");
                r.AuxEvent = "(>K:RADIO_VOR2_IDENT_TOGGLE)";

                this.RadioDisplay.Add(r);

                // ADF with the same 1400000 comparison and 1, 10, 100 steps as the Boeing ADF
                // entry; only the first-line label differs.
                r = new RadioPanelDefinition(
                RADIOPANEL_MODE.ADF,
                "ADF:   %(A:ADF STANDBY FREQUENCY:1, Hz) 1400000 !=%{if}%(A:ADF ACTIVE FREQUENCY:1, seconds) 1000 /%!04d!{end}",
                "%(A:ADF STANDBY FREQUENCY:1, Hz) 1400000 !=%{if}stby:  %(A:ADF STANDBY FREQUENCY:1, seconds) 1000 /%!04d!{else}      %(A:ADF ACTIVE FREQUENCY:1,seconds) 1000 /%!04d!{end}",
                 "(>K:ADF1_RADIO_SWAP)"
                );
                r.CursorPosPlusEvents = new List<string>();
                r.CursorPosPlusEvents.Add("(>K:ADF_1_INC)");
                r.CursorPosPlusEvents.Add("(>K:ADF_10_INC)");
                r.CursorPosPlusEvents.Add("(>K:ADF_100_INC)");

                r.CursorPosMinusEvents = new List<string>();
                r.CursorPosMinusEvents.Add("(>K:ADF_1_DEC)");
                r.CursorPosMinusEvents.Add("(>K:ADF_10_DEC)");
                r.CursorPosMinusEvents.Add("(>K:ADF_100_DEC)");
                r.AuxEvent = "(>K:RADIO_ADF_IDENT_TOGGLE)";

                this.RadioDisplay.Add(r);

                // ADF2 line; the extra space after the label moves the frequency one column right
                // compared with the Boeing ADF2 entry.
                r = new RadioPanelDefinition(
                RADIOPANEL_MODE.ADF2,
                "ADF2:   %(A:ADF STANDBY FREQUENCY:2, Hz) 1400000 !=%{if}%(A:ADF ACTIVE FREQUENCY:2, seconds) 1000 /%!04d!{end}",
                "%(A:ADF STANDBY FREQUENCY:2, Hz) 1400000 !=%{if}stby:  %(A:ADF STANDBY FREQUENCY:2, seconds) 1000 /%!04d!{else}      %(A:ADF ACTIVE FREQUENCY:2, seconds) 1000 /%!04d!{end}",
                 "(>K:ADF2_RADIO_SWAP)"
                 );
                r.CursorPosPlusEvents = new List<string>();
                r.CursorPosPlusEvents.Add("(>K:ADF2_1_INC)");
                r.CursorPosPlusEvents.Add("(>K:ADF2_10_INC)");
                r.CursorPosPlusEvents.Add("(>K:ADF2_100_INC)");

                r.CursorPosMinusEvents = new List<string>();
                r.CursorPosMinusEvents.Add("(>K:ADF2_1_DEC)");
                r.CursorPosMinusEvents.Add("(>K:ADF2_10_DEC)");
                r.CursorPosMinusEvents.Add("(>K:ADF2_100_DEC)");
                r.AuxEvent = "(>K:RADIO_ADF2_IDENT_TOGGLE)";
                this.RadioDisplay.Add(r);

                // DME1 matches the Boeing entry: course, minutes capped at 99, distance and speed.
                r = new RadioPanelDefinition(
                RADIOPANEL_MODE.DME1,
                "CRS1 %(A:NAV OBS:1, degrees)%!03d!  %(A:NAV1 DME, nmiles) (A:NAV1 DMESPEED, knots) / 60 * 99 min%!03d!min",
                "%(A:NAV1 DME, nmiles)%!03.1f!nm   %(A:NAV1 DMESPEED, knots) 0 > if{ (A:NAV1 DMESPEED, knots) } els{ 0 }%!03d!kts"
                );
                r.AuxEvent = "(>K:RADIO_DME1_IDENT_TOGGLE)";
                // Same four VOR1 OBI events as the Boeing DME1 entry, passed through SetEvents.
                r.SetEvents(
                    "(>K:VOR1_OBI_INC)",
                     "(>K:VOR1_OBI_INC)",
                     "(>K:VOR1_OBI_DEC)",
                     "(>K:VOR1_OBI_DEC)"
                    );

                this.RadioDisplay.Add(r);


                // DME2 with NAV2 variables and VOR2 OBI events.
                r = new RadioPanelDefinition(
                RADIOPANEL_MODE.DME2,
                "CRS2 %(A:NAV OBS:2, degrees)%!03d!  %(A:NAV2 DME, nmiles) (A:NAV2 DMESPEED, knots) / 60 * 99 min%!03d!min",
                "%(A:NAV2 DME, nmiles)%!03.1f!nm   %(A:NAV2 DMESPEED, knots) 0 > if{ (A:NAV2 DMESPEED, knots) } els{ 0 }%!03d!kts"
                );
                r.AuxEvent = "(>K:RADIO_DME2_IDENT_TOGGLE)";
                r.SetEvents(
                    "(>K:VOR2_OBI_INC)",
                     "(>K:VOR2_OBI_INC)",
                     "(>K:VOR2_OBI_DEC)",
                     "(>K:VOR2_OBI_DEC)"
                    );

                this.RadioDisplay.Add(r);

                // Transponder 1 with four digit fields and matching 1 to 1000 step events.
                r = new RadioPanelDefinition(
                  RADIOPANEL_MODE.TRN,
                  "Transponder 1",
                  "   %(A:TRANSPONDER CODE:1, seconds) 1000 / flr %%!1d!  %(A:TRANSPONDER CODE:1, seconds) 1000 % 100 / flr%!1d!  %(A:TRANSPONDER CODE:1, seconds) 100 % 10 / flr%!1d!  %(A:TRANSPONDER CODE:1, seconds) 10 %%!1d!"
                );
                r.CursorPosPlusEvents = new List<string>();
                r.CursorPosPlusEvents.Add("(>K:XPNDR_1_INC)");
                r.CursorPosPlusEvents.Add("(>K:XPNDR_10_INC)");
                r.CursorPosPlusEvents.Add("(>K:XPNDR_100_INC)");
                r.CursorPosPlusEvents.Add("(>K:XPNDR_1000_INC)");

                r.CursorPosMinusEvents = new List<string>();
                r.CursorPosMinusEvents.Add("(>K:XPNDR_1_DEC)");
                r.CursorPosMinusEvents.Add("(>K:XPNDR_10_DEC)");
                r.CursorPosMinusEvents.Add("(>K:XPNDR_100_DEC)");
                r.CursorPosMinusEvents.Add("(>K:XPNDR_1000_DEC)");

                this.RadioDisplay.Add(r);

                // Transponder 2; there is no return after it, but the method ends at this branch
                // anyway.
                r = new RadioPanelDefinition(
                RADIOPANEL_MODE.TRN2,
                "Transponder 2",
                "   %(A:TRANSPONDER CODE:2, seconds) 1000 / flr %%!1d!  %(A:TRANSPONDER CODE:2, seconds) 1000 % 100 / flr%!1d!  %(A:TRANSPONDER CODE:2, seconds) 100 % 10 / flr%!1d!  %(A:TRANSPONDER CODE:2, seconds) 10 %%!1d!"
                );
                r.CursorPosPlusEvents = new List<string>();
                r.CursorPosPlusEvents.Add("(>K:XPNDR2_1_INC)");
                r.CursorPosPlusEvents.Add("(>K:XPNDR2_10_INC)");
                r.CursorPosPlusEvents.Add("(>K:XPNDR2_100_INC)");
                r.CursorPosPlusEvents.Add("(>K:XPNDR2_1000_INC)");

                r.CursorPosMinusEvents = new List<string>();
                r.CursorPosMinusEvents.Add("(>K:XPNDR2_1_DEC)");
                r.CursorPosMinusEvents.Add("(>K:XPNDR2_10_DEC)");
                r.CursorPosMinusEvents.Add("(>K:XPNDR2_100_DEC)");
                r.CursorPosMinusEvents.Add("(>K:XPNDR2_1000_DEC)");

                this.RadioDisplay.Add(r);
            }
        }
        /// <summary>
        /// For either MCP combo model, replaces buttons with a fixed table pairing each APIString
        /// with an id from IM_Control_IDs; other models leave buttons as it was. Because
        /// GetButtonId matches by prefix in list order, longer names must stay ahead of any shorter
        /// name that is their prefix, or the short entry would capture strings meant for the long
        /// ones.
        /// </summary>
        public void InitializeButtons()
        {
            if (devtype == DEVICE_TYPE.MCP_COMBO_II_BOEING)
            {
                // A new list, so saved entries and any entries GetButtonId appended earlier are
                // dropped.
                this.buttons = new List<DeviceControl>();
                // Five entries per knob with suffixes ' *', ' +', '++', ' -' and '--'; each name
                // is eight characters wide, so ' +' and '++' differ at the seventh character and
                // neither is a prefix of the other.
                this.buttons.Add(new DeviceControl("EFIMIN *", (int)IM_Control_IDs.EFIMIN_STAR));
                this.buttons.Add(new DeviceControl("EFIMIN +", (int)IM_Control_IDs.EFIMIN_PLUS));
                this.buttons.Add(new DeviceControl("EFIMIN++", (int)IM_Control_IDs.EFIMIN_PLUS2));
                this.buttons.Add(new DeviceControl("EFIMIN -", (int)IM_Control_IDs.EFIMIN_MINUS));
                this.buttons.Add(new DeviceControl("EFIMIN--", (int)IM_Control_IDs.EFIMIN_MINUS2));

                this.buttons.Add(new DeviceControl("EFINDM *", (int)IM_Control_IDs.EFINDM_STAR));
                this.buttons.Add(new DeviceControl("EFINDM +", (int)IM_Control_IDs.EFINDM_PLUS));
                this.buttons.Add(new DeviceControl("EFINDM++", (int)IM_Control_IDs.EFINDM_PLUS2));
                this.buttons.Add(new DeviceControl("EFINDM -", (int)IM_Control_IDs.EFINDM_MINUS));
                this.buttons.Add(new DeviceControl("EFINDM--", (int)IM_Control_IDs.EFINDM_MINUS2));

                this.buttons.Add(new DeviceControl("EFINDR *", (int)IM_Control_IDs.EFINDR_STAR));
                this.buttons.Add(new DeviceControl("EFINDR +", (int)IM_Control_IDs.EFINDR_PLUS));
                this.buttons.Add(new DeviceControl("EFINDR++", (int)IM_Control_IDs.EFINDR_PLUS2));
                this.buttons.Add(new DeviceControl("EFINDR -", (int)IM_Control_IDs.EFINDR_MINUS));
                this.buttons.Add(new DeviceControl("EFINDR--", (int)IM_Control_IDs.EFINDR_MINUS2));

                this.buttons.Add(new DeviceControl("EFIBAR *", (int)IM_Control_IDs.EFIBAR_STAR));
                this.buttons.Add(new DeviceControl("EFIBAR +", (int)IM_Control_IDs.EFIBAR_PLUS));
                this.buttons.Add(new DeviceControl("EFIBAR++", (int)IM_Control_IDs.EFIBAR_PLUS2));
                this.buttons.Add(new DeviceControl("EFIBAR -", (int)IM_Control_IDs.EFIBAR_MINUS));
                this.buttons.Add(new DeviceControl("EFIBAR--", (int)IM_Control_IDs.EFIBAR_MINUS2));

                this.buttons.Add(new DeviceControl("MCPSPD *", (int)IM_Control_IDs.MCPSPD_STAR));
                this.buttons.Add(new DeviceControl("MCPSPD +", (int)IM_Control_IDs.MCPSPD_PLUS));
                this.buttons.Add(new DeviceControl("MCPSPD++", (int)IM_Control_IDs.MCPSPD_PLUS2));
                this.buttons.Add(new DeviceControl("MCPSPD -", (int)IM_Control_IDs.MCPSPD_MINUS));
                this.buttons.Add(new DeviceControl("MCPSPD--", (int)IM_Control_IDs.MCPSPD_MINUS2));

                this.buttons.Add(new DeviceControl("MCPHDG *", (int)IM_Control_IDs.MCPHDG_STAR));
                this.buttons.Add(new DeviceControl("MCPHDG +", (int)IM_Control_IDs.MCPHDG_PLUS));
                this.buttons.Add(new DeviceControl("MCPHDG++", (int)IM_Control_IDs.MCPHDG_PLUS2));
                this.buttons.Add(new DeviceControl("MCPHDG -", (int)IM_Control_IDs.MCPHDG_MINUS));
                this.buttons.Add(new DeviceControl("MCPHDG--", (int)IM_Control_IDs.MCPHDG_MINUS2));

                this.buttons.Add(new DeviceControl("MCPALT *", (int)IM_Control_IDs.MCPALT_STAR));
                this.buttons.Add(new DeviceControl("MCPALT +", (int)IM_Control_IDs.MCPALT_PLUS));
                this.buttons.Add(new DeviceControl("MCPALT++", (int)IM_Control_IDs.MCPALT_PLUS2));
                this.buttons.Add(new DeviceControl("MCPALT -", (int)IM_Control_IDs.MCPALT_MINUS));
                this.buttons.Add(new DeviceControl("MCPALT--", (int)IM_Control_IDs.MCPALT_MINUS2));

                this.buttons.Add(new DeviceControl("MCPVVS *", (int)IM_Control_IDs.MCPVVS_STAR));
                this.buttons.Add(new DeviceControl("MCPVVS +", (int)IM_Control_IDs.MCPVVS_PLUS));
                this.buttons.Add(new DeviceControl("MCPVVS++", (int)IM_Control_IDs.MCPVVS_PLUS2));
                this.buttons.Add(new DeviceControl("MCPVVS -", (int)IM_Control_IDs.MCPVVS_MINUS));
                this.buttons.Add(new DeviceControl("MCPVVS--", (int)IM_Control_IDs.MCPVVS_MINUS2));

                // Entries ending in '.' here and in ':' at the end of the list share a stem but
                // differ in the last character, so 'MCPAT  .' and 'MCPAT  :' resolve to different
                // ids.
                this.buttons.Add(new DeviceControl("EFIVORL.", (int)IM_Control_IDs.EFIVORL_DOT));
                this.buttons.Add(new DeviceControl("EFIVORR.", (int)IM_Control_IDs.EFIVORR_DOT));
                this.buttons.Add(new DeviceControl("MCPAT  .", (int)IM_Control_IDs.MCPAT_DOT));
                this.buttons.Add(new DeviceControl("MCPFD  .", (int)IM_Control_IDs.MCPFD_DOT));

                this.buttons.Add(new DeviceControl("MCPAP  .", (int)IM_Control_IDs.MCPAP_DOT));
                this.buttons.Add(new DeviceControl("MCPSEL", (int)IM_Control_IDs.MCPSEL));
                this.buttons.Add(new DeviceControl("EFIFPV", (int)IM_Control_IDs.EFIFPV));

                // Plain button names from here on have no suffix and differ in length, so only the
                // prefix relations noted below constrain their order.
                this.buttons.Add(new DeviceControl("EFIMTR", (int)IM_Control_IDs.EFIMTR));
                this.buttons.Add(new DeviceControl("EFIWX", (int)IM_Control_IDs.EFIWX));
                this.buttons.Add(new DeviceControl("EFISTA", (int)IM_Control_IDs.EFISTA));
                this.buttons.Add(new DeviceControl("EFIWPT", (int)IM_Control_IDs.EFIWPT));
                this.buttons.Add(new DeviceControl("EFIARPT", (int)IM_Control_IDs.EFIARPT));
                this.buttons.Add(new DeviceControl("EFIDATA", (int)IM_Control_IDs.EFIDATA));
                this.buttons.Add(new DeviceControl("EFIPOS", (int)IM_Control_IDs.EFIPOS));
                this.buttons.Add(new DeviceControl("EFITERR", (int)IM_Control_IDs.EFITERR));

                this.buttons.Add(new DeviceControl("MCPTO", (int)IM_Control_IDs.MCPTO));
                this.buttons.Add(new DeviceControl("MCPGA", (int)IM_Control_IDs.MCPGA));
                this.buttons.Add(new DeviceControl("MCPN1", (int)IM_Control_IDs.MCPN1));
                // Bare 'MCPSPD' sits after the five 'MCPSPD' knob entries; it is a prefix of all
                // of them, so placing it earlier would make GetButtonId return its id for every
                // MCPSPD string.
                this.buttons.Add(new DeviceControl("MCPSPD", (int)IM_Control_IDs.MCPSPD));
                this.buttons.Add(new DeviceControl("MCPLNAV", (int)IM_Control_IDs.MCPLNAV));
                this.buttons.Add(new DeviceControl("MCPVNAV", (int)IM_Control_IDs.MCPVNAV));
                this.buttons.Add(new DeviceControl("MCPFLCH", (int)IM_Control_IDs.MCPFLCH));
                this.buttons.Add(new DeviceControl("MCPHHLD", (int)IM_Control_IDs.MCPHHLD));
                this.buttons.Add(new DeviceControl("MCPAHLD", (int)IM_Control_IDs.MCPAHLD));
                this.buttons.Add(new DeviceControl("MCPVHLD", (int)IM_Control_IDs.MCPVHLD));
                this.buttons.Add(new DeviceControl("MCPCMDA", (int)IM_Control_IDs.MCPCMDA));
                this.buttons.Add(new DeviceControl("MCPCMDC", (int)IM_Control_IDs.MCPCMDC));
                this.buttons.Add(new DeviceControl("MCPCMDB", (int)IM_Control_IDs.MCPCMDB));
                this.buttons.Add(new DeviceControl("MCPCWSA", (int)IM_Control_IDs.MCPCWSA));
                this.buttons.Add(new DeviceControl("MCPCWSB", (int)IM_Control_IDs.MCPCWSB));
                this.buttons.Add(new DeviceControl("MCPLOC", (int)IM_Control_IDs.MCPLOC));
                this.buttons.Add(new DeviceControl("MCPAPP", (int)IM_Control_IDs.MCPAPP));
                this.buttons.Add(new DeviceControl("USRBTN1", (int)IM_Control_IDs.USRBTN1));
                this.buttons.Add(new DeviceControl("USRBTN2", (int)IM_Control_IDs.USRBTN2));
                this.buttons.Add(new DeviceControl("USRBTN3", (int)IM_Control_IDs.USRBTN3));
                this.buttons.Add(new DeviceControl("USRBTN4", (int)IM_Control_IDs.USRBTN4));
                this.buttons.Add(new DeviceControl("USRBTN5", (int)IM_Control_IDs.USRBTN5));
                this.buttons.Add(new DeviceControl("USRBTN6", (int)IM_Control_IDs.USRBTN6));
                this.buttons.Add(new DeviceControl("USRBTN7", (int)IM_Control_IDs.USRBTN7));
                this.buttons.Add(new DeviceControl("USRBTN8", (int)IM_Control_IDs.USRBTN8));
                this.buttons.Add(new DeviceControl("RADLAMP", (int)IM_Control_IDs.RADLAMP));
                //--- SIMCONNECT VARIABLE CONTROLL ---
                this.buttons.Add(new DeviceControl("MCPAT  :", (int)IM_Control_IDs.MCPAT));
                // The ':' entries follow the same eight-character form as the '.' entries above
                // them.
                this.buttons.Add(new DeviceControl("MCPFD  :", (int)IM_Control_IDs.MCPFD));
                this.buttons.Add(new DeviceControl("MCPAP  :", (int)IM_Control_IDs.MCPAP));
                this.buttons.Add(new DeviceControl("EFIVORL:", (int)IM_Control_IDs.EFIVORL));
                this.buttons.Add(new DeviceControl("EFIVORR:", (int)IM_Control_IDs.EFIVORR));
                // Ends the Boeing branch; the MCP_COMBO_I table below has the same entries in the
                // same order.
                return;
            }
            // MCP_COMBO_I gets the same button table as the Boeing model, entry for entry, so a
            // given name yields the same id on both models.
            if (devtype == DEVICE_TYPE.MCP_COMBO_I)
            {
                // Fresh list, as in the Boeing branch, discarding any entries GetButtonId
                // appended.
                this.buttons = new List<DeviceControl>();
                // Same five-suffix naming for each knob as in the Boeing table.
                this.buttons.Add(new DeviceControl("EFIMIN *", (int)IM_Control_IDs.EFIMIN_STAR));
                this.buttons.Add(new DeviceControl("EFIMIN +", (int)IM_Control_IDs.EFIMIN_PLUS));
                this.buttons.Add(new DeviceControl("EFIMIN++", (int)IM_Control_IDs.EFIMIN_PLUS2));
                this.buttons.Add(new DeviceControl("EFIMIN -", (int)IM_Control_IDs.EFIMIN_MINUS));
                this.buttons.Add(new DeviceControl("EFIMIN--", (int)IM_Control_IDs.EFIMIN_MINUS2));

                this.buttons.Add(new DeviceControl("EFINDM *", (int)IM_Control_IDs.EFINDM_STAR));
                this.buttons.Add(new DeviceControl("EFINDM +", (int)IM_Control_IDs.EFINDM_PLUS));
                this.buttons.Add(new DeviceControl("EFINDM++", (int)IM_Control_IDs.EFINDM_PLUS2));
                this.buttons.Add(new DeviceControl("EFINDM -", (int)IM_Control_IDs.EFINDM_MINUS));
                this.buttons.Add(new DeviceControl("EFINDM--", (int)IM_Control_IDs.EFINDM_MINUS2));

                this.buttons.Add(new DeviceControl("EFINDR *", (int)IM_Control_IDs.EFINDR_STAR));
                this.buttons.Add(new DeviceControl("EFINDR +", (int)IM_Control_IDs.EFINDR_PLUS));
                this.buttons.Add(new DeviceControl("EFINDR++", (int)IM_Control_IDs.EFINDR_PLUS2));
                this.buttons.Add(new DeviceControl("EFINDR -", (int)IM_Control_IDs.EFINDR_MINUS));
                this.buttons.Add(new DeviceControl("EFINDR--", (int)IM_Control_IDs.EFINDR_MINUS2));

                this.buttons.Add(new DeviceControl("EFIBAR *", (int)IM_Control_IDs.EFIBAR_STAR));
                this.buttons.Add(new DeviceControl("EFIBAR +", (int)IM_Control_IDs.EFIBAR_PLUS));
                this.buttons.Add(new DeviceControl("EFIBAR++", (int)IM_Control_IDs.EFIBAR_PLUS2));
                this.buttons.Add(new DeviceControl("EFIBAR -", (int)IM_Control_IDs.EFIBAR_MINUS));
                this.buttons.Add(new DeviceControl("EFIBAR--", (int)IM_Control_IDs.EFIBAR_MINUS2));

                this.buttons.Add(new DeviceControl("MCPSPD *", (int)IM_Control_IDs.MCPSPD_STAR));
                this.buttons.Add(new DeviceControl("MCPSPD +", (int)IM_Control_IDs.MCPSPD_PLUS));
                this.buttons.Add(new DeviceControl("MCPSPD++", (int)IM_Control_IDs.MCPSPD_PLUS2));
                this.buttons.Add(new DeviceControl("MCPSPD -", (int)IM_Control_IDs.MCPSPD_MINUS));
                this.buttons.Add(new DeviceControl("MCPSPD--", (int)IM_Control_IDs.MCPSPD_MINUS2));

                this.buttons.Add(new DeviceControl("MCPHDG *", (int)IM_Control_IDs.MCPHDG_STAR));
                this.buttons.Add(new DeviceControl("MCPHDG +", (int)IM_Control_IDs.MCPHDG_PLUS));
                this.buttons.Add(new DeviceControl("MCPHDG++", (int)IM_Control_IDs.MCPHDG_PLUS2));
                this.buttons.Add(new DeviceControl("MCPHDG -", (int)IM_Control_IDs.MCPHDG_MINUS));
                this.buttons.Add(new DeviceControl("MCPHDG--", (int)IM_Control_IDs.MCPHDG_MINUS2));

                this.buttons.Add(new DeviceControl("MCPALT *", (int)IM_Control_IDs.MCPALT_STAR));
                this.buttons.Add(new DeviceControl("MCPALT +", (int)IM_Control_IDs.MCPALT_PLUS));
                this.buttons.Add(new DeviceControl("MCPALT++", (int)IM_Control_IDs.MCPALT_PLUS2));
                this.buttons.Add(new DeviceControl("MCPALT -", (int)IM_Control_IDs.MCPALT_MINUS));
                this.buttons.Add(new DeviceControl("MCPALT--", (int)IM_Control_IDs.MCPALT_MINUS2));

                this.buttons.Add(new DeviceControl("MCPVVS *", (int)IM_Control_IDs.MCPVVS_STAR));
                this.buttons.Add(new DeviceControl("MCPVVS +", (int)IM_Control_IDs.MCPVVS_PLUS));
                this.buttons.Add(new DeviceControl("MCPVVS++", (int)IM_Control_IDs.MCPVVS_PLUS2));
                this.buttons.Add(new DeviceControl("MCPVVS -", (int)IM_Control_IDs.MCPVVS_MINUS));
                this.buttons.Add(new DeviceControl("MCPVVS--", (int)IM_Control_IDs.MCPVVS_MINUS2));

                this.buttons.Add(new DeviceControl("EFIVORL.", (int)IM_Control_IDs.EFIVORL_DOT));
                this.buttons.Add(new DeviceControl("EFIVORR.", (int)IM_Control_IDs.EFIVORR_DOT));
                this.buttons.Add(new DeviceControl("MCPAT  .", (int)IM_Control_IDs.MCPAT_DOT));
                this.buttons.Add(new DeviceControl("MCPFD  .", (int)IM_Control_IDs.MCPFD_DOT));

                this.buttons.Add(new DeviceControl("MCPAP  .", (int)IM_Control_IDs.MCPAP_DOT));
                this.buttons.Add(new DeviceControl("MCPSEL", (int)IM_Control_IDs.MCPSEL));
                this.buttons.Add(new DeviceControl("EFIFPV", (int)IM_Control_IDs.EFIFPV));

                this.buttons.Add(new DeviceControl("EFIMTR", (int)IM_Control_IDs.EFIMTR));
                this.buttons.Add(new DeviceControl("EFIWX", (int)IM_Control_IDs.EFIWX));
                this.buttons.Add(new DeviceControl("EFISTA", (int)IM_Control_IDs.EFISTA));
                this.buttons.Add(new DeviceControl("EFIWPT", (int)IM_Control_IDs.EFIWPT));
                this.buttons.Add(new DeviceControl("EFIARPT", (int)IM_Control_IDs.EFIARPT));
                this.buttons.Add(new DeviceControl("EFIDATA", (int)IM_Control_IDs.EFIDATA));
                this.buttons.Add(new DeviceControl("EFIPOS", (int)IM_Control_IDs.EFIPOS));
                this.buttons.Add(new DeviceControl("EFITERR", (int)IM_Control_IDs.EFITERR));

                this.buttons.Add(new DeviceControl("MCPTO", (int)IM_Control_IDs.MCPTO));
                this.buttons.Add(new DeviceControl("MCPGA", (int)IM_Control_IDs.MCPGA));
                this.buttons.Add(new DeviceControl("MCPN1", (int)IM_Control_IDs.MCPN1));
                // As in the Boeing table, bare 'MCPSPD' follows its knob entries so prefix
                // matching still prefers the longer names.
                this.buttons.Add(new DeviceControl("MCPSPD", (int)IM_Control_IDs.MCPSPD));

                this.buttons.Add(new DeviceControl("MCPLNAV", (int)IM_Control_IDs.MCPLNAV));
                this.buttons.Add(new DeviceControl("MCPVNAV", (int)IM_Control_IDs.MCPVNAV));
                this.buttons.Add(new DeviceControl("MCPFLCH", (int)IM_Control_IDs.MCPFLCH));
                this.buttons.Add(new DeviceControl("MCPHHLD", (int)IM_Control_IDs.MCPHHLD));
                this.buttons.Add(new DeviceControl("MCPAHLD", (int)IM_Control_IDs.MCPAHLD));
                this.buttons.Add(new DeviceControl("MCPVHLD", (int)IM_Control_IDs.MCPVHLD));
                this.buttons.Add(new DeviceControl("MCPCMDA", (int)IM_Control_IDs.MCPCMDA));
                this.buttons.Add(new DeviceControl("MCPCMDC", (int)IM_Control_IDs.MCPCMDC));
                this.buttons.Add(new DeviceControl("MCPCMDB", (int)IM_Control_IDs.MCPCMDB));
                this.buttons.Add(new DeviceControl("MCPCWSA", (int)IM_Control_IDs.MCPCWSA));
                this.buttons.Add(new DeviceControl("MCPCWSB", (int)IM_Control_IDs.MCPCWSB));
                this.buttons.Add(new DeviceControl("MCPLOC", (int)IM_Control_IDs.MCPLOC));
                this.buttons.Add(new DeviceControl("MCPAPP", (int)IM_Control_IDs.MCPAPP));
                this.buttons.Add(new DeviceControl("USRBTN1", (int)IM_Control_IDs.USRBTN1));
                this.buttons.Add(new DeviceControl("USRBTN2", (int)IM_Control_IDs.USRBTN2));
                this.buttons.Add(new DeviceControl("USRBTN3", (int)IM_Control_IDs.USRBTN3));
                this.buttons.Add(new DeviceControl("USRBTN4", (int)IM_Control_IDs.USRBTN4));
                this.buttons.Add(new DeviceControl("USRBTN5", (int)IM_Control_IDs.USRBTN5));
                this.buttons.Add(new DeviceControl("USRBTN6", (int)IM_Control_IDs.USRBTN6));
                this.buttons.Add(new DeviceControl("USRBTN7", (int)IM_Control_IDs.USRBTN7));
                this.buttons.Add(new DeviceControl("USRBTN8", (int)IM_Control_IDs.USRBTN8));
                this.buttons.Add(new DeviceControl("RADLAMP", (int)IM_Control_IDs.RADLAMP));
                //--- SIMCONNECT VARIABLE CONTROLL ---
                this.buttons.Add(new DeviceControl("MCPAT  :", (int)IM_Control_IDs.MCPAT));
                // Each ':' name differs from its '.' counterpart only in the last character, so
                // each keeps its own id under prefix lookup.
                this.buttons.Add(new DeviceControl("MCPFD  :", (int)IM_Control_IDs.MCPFD));
                this.buttons.Add(new DeviceControl("MCPAP  :", (int)IM_Control_IDs.MCPAP));
                this.buttons.Add(new DeviceControl("EFIVORL:", (int)IM_Control_IDs.EFIVORL));
                this.buttons.Add(new DeviceControl("EFIVORR:", (int)IM_Control_IDs.EFIVORR));
            }
        }
    }
}
