using System.Collections.Generic;

namespace VRItoMelbetraAAOBridge
{
    /// <summary>
    /// One radio page of the panel: two display lines, the events of its swap and aux buttons, and
    /// the knob events, one entry per cursor position.
    /// </summary>
    public class RadioPanelDefinition
    {
        public RADIOPANEL_MODE mode { get; set; }
        public string Line1 { get; set; }
        public string Line2 { get; set; }
        public string SwapEvent { get; set; }
        public string AuxEvent { get; set; }
        public List<string> CursorPosPlusEvents { get; set; }
        public List<string> CursorPosMinusEvents { get; set; }

        public RadioPanelDefinition() {}

        public RadioPanelDefinition(RADIOPANEL_MODE mode, string line1, string line2) : this(mode, line1, line2, null) {}

        public RadioPanelDefinition(RADIOPANEL_MODE mode, string line1, string line2, string swapEvent)
        {
            this.mode = mode;
            this.Line1 = line1;
            this.Line2 = line2;
            this.SwapEvent = swapEvent;
        }

        /// <summary>
        /// Fills both cursor lists with two positions each.
        /// </summary>
        public void SetEvents(string plus0, string plus1, string minus0, string minus1)
        {
            CursorPosPlusEvents = new List<string> { plus0, plus1 };
            CursorPosMinusEvents = new List<string> { minus0, minus1 };
        }
    }
}
