/*
 * Tests the panel setup in Device. For both panel types, InitializeButtons fills an 86-entry
 * button table and InitializeRadios fills ten radio pages. GetButtonId resolves names against that
 * table, and Merge copies an edited device back and rebuilds the radio pages when its type has
 * changed.
 */
using System.Linq;
using Xunit;

namespace VRItoMelbetraAAOBridge.Tests
{
    public class DeviceTests
    {
        [Theory]
        [InlineData(DEVICE_TYPE.MCP_COMBO_II_BOEING)]
        [InlineData(DEVICE_TYPE.MCP_COMBO_I)]
        public void EachPanelTypeGetsTheButtonTableAndTenRadioPages(DEVICE_TYPE type)
        {
            Device device = new Device { devtype = type };
            device.InitializeButtons();
            device.InitializeRadios();

            Assert.Equal(86, device.buttons.Count);
            Assert.Equal((int)IM_Control_IDs.EFIVORR, device.GetButtonId("EFIVORR:"));
            Assert.Equal(10, device.RadioDisplay.Count);
            RadioPanelDefinition adf = device.RadioDisplay.Single(r => r.mode == RADIOPANEL_MODE.ADF);
            Assert.DoesNotContain("FREQUENCY:,", adf.Line1 + adf.Line2);
            Assert.Equal("(>K:RADIO_DME2_IDENT_TOGGLE)", device.RadioDisplay.Single(r => r.mode == RADIOPANEL_MODE.DME2).AuxEvent);
        }

        [Fact]
        public void ButtonIdsMatchByPrefixAndUnknownNamesKeepTheNextId()
        {
            Device device = new Device { devtype = DEVICE_TYPE.MCP_COMBO_II_BOEING };
            device.InitializeButtons();

            // The name with its sign suffix and the bare name each resolve to their own id.
            Assert.Equal((int)IM_Control_IDs.MCPSPD_PLUS, device.GetButtonId("MCPSPD +"));
            Assert.Equal((int)IM_Control_IDs.MCPSPD, device.GetButtonId("MCPSPD"));
            // An unknown name gets 86, the id right after the 86-entry table, and asking again
            // gives 86 again rather than 87.
            Assert.Equal(86, device.GetButtonId("NEWKNOB"));
            Assert.Equal(86, device.GetButtonId("NEWKNOB"));
        }

        [Fact]
        public void MergeTakesTheEditedCopyAndRebuildsTheRadioPagesForItsType()
        {
            Device device = new Device { devtype = DEVICE_TYPE.MCP_COMBO_II_BOEING, DeviceName = "left" };
            device.InitializeRadios();
            // The copy is made by merging into a blank Device and is then given a new type and
            // port.
            Device copy = new Device();
            copy.Merge(device);
            copy.devtype = DEVICE_TYPE.MCP_COMBO_I;
            copy.ComPort = "COM7";

            device.Merge(copy);

            // The name comes from the copy, which kept "left". The ADF page is rebuilt for
            // MCP_COMBO_I, with its first line starting "ADF: ".
            Assert.Equal("left", device.DeviceName);
            Assert.Equal("COM7", device.ComPort);
            Assert.StartsWith("ADF: ", device.RadioDisplay.Single(r => r.mode == RADIOPANEL_MODE.ADF).Line1);
        }
    }
}
