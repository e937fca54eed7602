using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using VRItoMelbetraAAOBridge.JSON;
using VRItoMelbetraAAOBridge.Settings;

namespace VRItoMelbetraAAOBridge
{
    /// <summary>
    /// The runtime link between one panel and the WebAPI: the panel's controls go to the WebAPI as
    /// button presses or radio events, and the current screen is written to the panel's display
    /// about every 500 ms. The screens are the display profile, its pages, then the radio pages.
    /// </summary>
    public class VriDeviceControl
    {
        private const string TitleVar = "(A:TITLE, String)";

        private Definitions profile = Definitions.Instance;
        private Device device;
        private SerialPort port;
        private Timer displayTimer;
        private DisplayStringEvaluator evaluator = new DisplayStringEvaluator();
        // Guards the screen state and the evaluator, which the reading and timer threads share.
        private readonly object sync = new object();
        private string lastCommand;
        private long lastCommandAt;
        // 0 is the display profile itself, 1 to n its Pages.
        private int page;
        private int cursor;
        private string[] evaluatedLines = new string[2];
        private string[] writtenRows = new string[2];

        public string AircraftTitle { get; private set; }

        public bool IsConnected
        {
            get { return port != null && port.IsOpen; }
        }

        public VriDeviceControl(Device device)
        {
            this.device = device;
            device.myControl = this;
            device.rMode = RADIOPANEL_MODE.LISTEND;
        }

        public void Connect()
        {
            if (IsConnected)
                return;
            SerialPort open = new SerialPort(device.ComPort, 115200, Parity.None, 8, StopBits.One);
            open.ReadTimeout = 500;
            open.Open();
            port = open;
            new Thread(() => ReadPanel(open)) { IsBackground = true }.Start();
            writtenRows = new string[2];
            SendCommand("CMDCON00");
            displayTimer = new Timer(UpdateDisplay, null, 0, 500);
        }

        public void Disconnect()
        {
            displayTimer?.Dispose();
            displayTimer = null;
            SerialPort open = port;
            port = null;
            open?.Close();
        }

        /// <summary>
        /// Writes the text to the panel as it is.
        /// </summary>
        public void SendCommand(string cmd)
        {
            port?.Write(cmd);
        }

        /// <summary>
        /// Reads the panel until it is disconnected. The panel sends 8-character commands with no
        /// separator between them.
        /// </summary>
        private void ReadPanel(SerialPort open)
        {
            char[] buffer = new char[64];
            string received = "";
            long receivedAt = 0;
            while (port == open)
            {
                try
                {
                    received += new string(buffer, 0, open.Read(buffer, 0, buffer.Length));
                    receivedAt = Environment.TickCount64;
                }
                catch (TimeoutException)
                {
                    continue;
                }
                catch (Exception ex)
                {
                    if (port == open)
                        profile.logIt("Panel " + device.DeviceName + ": " + ex.Message);
                    return;
                }
                while (received.Length >= 8)
                {
                    string cmd = received.Substring(0, 8);
                    received = received.Substring(8);
                    lock (sync)
                    {
                        try
                        {
                            HandleCommand(cmd, receivedAt);
                        }
                        catch (Exception ex)
                        {
                            profile.logIt("Panel " + device.DeviceName + " " + cmd + ": " + ex.Message);
                        }
                    }
                }
            }
        }

        private void HandleCommand(string cmd, long receivedAt)
        {
            // Commands starting with CMD are the panel's answers.
            if (cmd.StartsWith("CMD"))
                return;

            // A knob step that repeats within FastTurnTimeout counts as a fast turn.
            string control = cmd;
            if ((cmd.EndsWith(" +") || cmd.EndsWith(" -")) && cmd == lastCommand && receivedAt - lastCommandAt < profile.FastTurnTimeout)
            {
                control = cmd.Substring(0, 6) + (cmd.EndsWith("+") ? "++" : "--");
            }
            lastCommand = cmd;
            lastCommandAt = receivedAt;

            if (control.StartsWith("RADLAMP"))
            {
                NextScreen();
                return;
            }
            RadioPanelDefinition radio = CurrentRadioPage();
            if (radio != null)
            {
                if (control == "EFIMIN +" || control == "EFIMIN++")
                {
                    SendEvent(EventAt(radio.CursorPosPlusEvents, cursor));
                    return;
                }
                if (control == "EFIMIN -" || control == "EFIMIN--")
                {
                    SendEvent(EventAt(radio.CursorPosMinusEvents, cursor));
                    return;
                }
                if (control == "EFIMIN *")
                {
                    int positions = radio.CursorPosPlusEvents == null ? 0 : radio.CursorPosPlusEvents.Count;
                    cursor = cursor + 1 < positions ? cursor + 1 : 0;
                    return;
                }
                if (control == "EFIBAR *")
                {
                    SendEvent(radio.SwapEvent);
                    return;
                }
                if (control == "EFINDM *")
                {
                    SendEvent(radio.AuxEvent);
                    return;
                }
            }

            CommObject press = new CommObject();
            press.buttons = new List<Button> { new Button { dev = profile.WebApiID, chn = device.Channel, btn = device.GetButtonId(control) } };
            DisplayStringEvaluator.SendRequest(press);
        }

        /// <summary>
        /// The event of a cursor position, or null where the page has none for it.
        /// </summary>
        private static string EventAt(List<string> events, int index)
        {
            return events != null && index < events.Count ? events[index] : null;
        }

        private void SendEvent(string evt)
        {
            if (string.IsNullOrEmpty(evt))
                return;
            CommObject trigger = new CommObject();
            trigger.triggers = new List<Trigger> { new Trigger { evt = evt, value = 0 } };
            DisplayStringEvaluator.SendRequest(trigger);
        }

        private void NextScreen()
        {
            cursor = 0;
            List<RadioPanelDefinition> radios = RadioPages();
            if (device.rMode == RADIOPANEL_MODE.LISTEND)
            {
                List<Guid> pages = MainProfile().Pages;
                page++;
                if (pages != null && page <= pages.Count)
                    return;
                page = 0;
                if (radios.Count > 0)
                    device.rMode = radios[0].mode;
                return;
            }
            RadioPanelDefinition next = radios.FirstOrDefault(r => r.mode > device.rMode);
            device.rMode = next == null ? RADIOPANEL_MODE.LISTEND : next.mode;
        }

        /// <summary>
        /// The aircraft's mapped profile, else the one last chosen for the device.
        /// </summary>
        private DisplayProfile MainProfile()
        {
            DisplayProfile mapped = profile.GetProfileForAircraft(AircraftTitle);
            return mapped != profile.defDp ? mapped : profile.GetProfile(device.lastDisplayProfile);
        }

        /// <summary>
        /// The aircraft's radio profile, else the one last chosen; where that has no pages, the
        /// device's own. Sorted in RADIOPANEL_MODE order.
        /// </summary>
        private List<RadioPanelDefinition> RadioPages()
        {
            RadioProfile radio = profile.GetRadioForAircraft(AircraftTitle) ?? profile.GetRadio(device.lastRadioProfile);
            List<RadioPanelDefinition> pages = radio != null && radio.RadioDisplay != null && radio.RadioDisplay.Count > 0 ? radio.RadioDisplay : device.RadioDisplay;
            return (pages ?? new List<RadioPanelDefinition>()).OrderBy(r => r.mode).ToList();
        }

        private RadioPanelDefinition CurrentRadioPage()
        {
            if (device.rMode == RADIOPANEL_MODE.LISTEND)
                return null;
            return RadioPages().FirstOrDefault(r => r.mode == device.rMode);
        }

        private string[] CurrentLines()
        {
            RadioPanelDefinition radio = CurrentRadioPage();
            if (radio != null)
                return new[] { radio.Line1, radio.Line2 };
            DisplayProfile main = MainProfile();
            DisplayProfile shown = page > 0 && main.Pages != null && page <= main.Pages.Count ? profile.GetProfile(main.Pages[page - 1]) : main;
            return new[] { shown.MainDisplayTopLeft + shown.MainDisplayTopRight, shown.MainDisplayBottomLeft + shown.MainDisplayBottomRight };
        }

        /// <summary>
        /// Reads the current screen's variables and the aircraft title, and writes each display
        /// row that changed. A tick that comes while the last one still runs is skipped.
        /// </summary>
        private void UpdateDisplay(object state)
        {
            if (!Monitor.TryEnter(sync))
                return;
            try
            {
                string[] lines = CurrentLines();
                if (lines[0] != evaluatedLines[0] || lines[1] != evaluatedLines[1])
                {
                    evaluator.InitDisplayStrings(lines[0], lines[1], TitleVar);
                    evaluatedLines = lines;
                }
                evaluator.UpdateValues();
                AircraftTitle = evaluator.EvalDisplayString(TitleVar);
                for (int row = 0; row < 2; row++)
                {
                    string text = evaluator.EvalDisplayString(lines[row]).PadRight(32).Substring(0, 32);
                    if (text != writtenRows[row])
                    {
                        SendCommand("DSP" + row + text);
                        writtenRows[row] = text;
                    }
                }
            }
            catch (Exception ex)
            {
                profile.logIt("Display " + device.DeviceName + ": " + ex.Message);
            }
            finally
            {
                Monitor.Exit(sync);
            }
        }
    }
}
