using System;
using System.Collections.Generic;
using VRItoMelbetraAAOBridge.Settings;
using Xunit;

namespace VRItoMelbetraAAOBridge.Tests
{
    public class VriDeviceControlTests : IDisposable
    {
        private readonly Definitions defs = Definitions.Instance;
        private readonly PanelBench bench;
        private readonly Device device;
        private readonly VriDeviceControl control;

        public VriDeviceControlTests()
        {
            // Must come before PanelBench, which writes its port into the config that
            // FreshParameters replaces.
            TestSetup.FreshParameters();
            bench = new PanelBench();
            device = new Device { devtype = DEVICE_TYPE.MCP_COMBO_II_BOEING, Channel = 3, ComPort = bench.BridgePort };
            device.InitializeButtons();
            device.InitializeRadios();
            control = new VriDeviceControl(device);
        }

        public void Dispose()
        {
            control.Disconnect();
            bench.Dispose();
        }

        private DisplayProfile AddProfile(string top, string bottom)
        {
            DisplayProfile p = new DisplayProfile { guid = Guid.NewGuid(), description = top, MainDisplayTopLeft = top, MainDisplayTopRight = "", MainDisplayBottomLeft = bottom, MainDisplayBottomRight = "" };
            defs.AddProfile(p);
            return p;
        }

        private static string Row(int row, string text)
        {
            // A display row as the bridge sends it: Row(0, "SPD 095") is "DSP0SPD 095" followed by
            // 25 spaces, filling the text to 32 characters.
            return "DSP" + row + text.PadRight(32);
        }

        [Fact]
        public void ControlsReachTheWebApiAndItsValuesTheDisplay()
        {
            // The profile the device used last is shown on connect, and its !03d! format turns the
            // value 95 into "095".
            device.lastDisplayProfile = AddProfile("SPD %(A:AUTOPILOT AIRSPEED HOLD VAR, knots)%!03d!", "bottom").guid;
            bench.SetValue("(A:AUTOPILOT AIRSPEED HOLD VAR, knots)", 95);
            bench.SetValue("(A:COM ACTIVE FREQUENCY:1,seconds)", 118500000);

            control.Connect();
            bench.Shows("CMDCON00");
            bench.Shows(Row(0, "SPD 095"));

            bench.Press("MCPHDG -");
            bench.Received("button dev=400 chn=3 btn=" + (int)IM_Control_IDs.MCPHDG_MINUS);
            // Two presses in one write arrive as two button events, the second under MCPSPD_PLUS2.
            bench.Press("MCPSPD +MCPSPD +");
            bench.Received("button dev=400 chn=3 btn=" + (int)IM_Control_IDs.MCPSPD_PLUS);
            bench.Received("button dev=400 chn=3 btn=" + (int)IM_Control_IDs.MCPSPD_PLUS2);

            // RADLAMP switches to the radio pages, the first of which shows the COM1 frequency set
            // above.
            bench.Press("RADLAMP ");
            bench.Shows(Row(0, "COM1:  118.5000"));
            // On a radio page the knob sends that page's trigger events instead of button events.
            // After EFIMIN *, the minus turn gives the whole-number event, where the plus turn
            // before it gave the fraction one.
            bench.Press("EFIMIN +");
            bench.Received("trigger evt=(>K:COM_RADIO_FRACT_INC) value=0");
            bench.Press("EFIMIN *");
            bench.Press("EFIMIN -");
            bench.Received("trigger evt=(>K:COM_RADIO_WHOLE_DEC) value=0");
            bench.Press("EFIBAR *");
            bench.Received("trigger evt=(>K:COM_STBY_RADIO_SWAP) value=0");
            // EFIMIN_PLUS never reached the WebAPI as a button; the newline stops a longer id with
            // the same leading digits from matching.
            Assert.DoesNotContain("btn=" + (int)IM_Control_IDs.EFIMIN_PLUS + Environment.NewLine, bench.WebApiLog.ToString());
        }

        [Fact]
        public void TheAircraftsMappingsChooseTheScreens()
        {
            // chosen is the device's last profile, shown until a title is known; mapped is the
            // profile mapped to "Cub", and page is its one further page.
            DisplayProfile chosen = AddProfile("chosen", "");
            DisplayProfile page = AddProfile("page", "");
            DisplayProfile mapped = AddProfile("mapped", "");
            mapped.Pages = new List<Guid> { page.guid };
            device.lastDisplayProfile = chosen.guid;
            RadioProfile radio = new RadioProfile { guid = Guid.NewGuid(), description = "radio" };
            // The radio profile mapped to "Cub" brings just these two pages, and they replace the
            // device's ten default pages in the cycle below.
            radio.RadioDisplay = new List<RadioPanelDefinition>
            {
                new RadioPanelDefinition(RADIOPANEL_MODE.TRN, "transponder", ""),
                new RadioPanelDefinition(RADIOPANEL_MODE.COM2, "com two", "")
            };
            defs.AddRadio(radio);
            defs.AddDisplayMapping("Cub", mapped.guid);
            defs.AddRadioMapping("Cub", radio.guid);

            control.Connect();
            bench.Shows(Row(0, "chosen"));
            lock (bench.WebApi.Values)
                bench.WebApi.Strings["(A:TITLE, String)"] = "Cub";
            // Once the bridge reads the title, it switches from chosen to the mapped profile.
            bench.Shows(Row(0, "mapped"));
            Assert.Equal("Cub", control.AircraftTitle);

            // Each RADLAMP press steps on: first the mapped profile's page, then the radio
            // profile's pages, then back to the mapped profile with rMode at LISTEND.
            bench.Press("RADLAMP ");
            bench.Shows(Row(0, "page"));
            bench.Press("RADLAMP ");
            bench.Shows(Row(0, "com two"));
            bench.Press("RADLAMP ");
            bench.Shows(Row(0, "transponder"));
            bench.Press("RADLAMP ");
            bench.Shows(Row(0, "mapped"));
            Assert.Equal(RADIOPANEL_MODE.LISTEND, device.rMode);
        }
    }

    public class DisplayStringEvaluatorTests
    {
        private readonly DisplayStringEvaluator evaluator = new DisplayStringEvaluator();

        /// <summary>
        /// Each row is a template: a %...% RPN expression followed by either a printf-like !format!
        /// or {if}...{else}...{end}, which picks text by the value. !3s! cuts a string to three
        /// characters, an expression with no format shows nothing, and text with no % is left as it
        /// is.
        /// </summary>
        [Theory]
        [InlineData("SPD %95%!03d!", "SPD 095")]
        [InlineData("%-42%!05d!", "-00042")]
        [InlineData("%5 2 -%!+02d! ft", "+03 ft")]
        [InlineData("%118500000 1000000 /%!0.4f!", "118.5000")]
        [InlineData("%3.5%!06.2f!", "000003.50")]
        [InlineData("%ABCDEF%!3s!|", "ABC|")]
        [InlineData("%1 1 ==%{if}AP{else}--{end} on", "AP on")]
        [InlineData("%0%{if}AP{else}--{end} on", "-- on")]
        [InlineData("HDG %1%", "HDG ")]
        [InlineData("no template", "no template")]
        public void FormatsTheTemplates(string line, string shown)
        {
            Assert.Equal(shown, evaluator.EvalDisplayString(line));
        }
    }
}
