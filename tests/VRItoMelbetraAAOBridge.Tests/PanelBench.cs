using System;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using VRItoMelbetraAAOBridge.Settings;
using Xunit;

namespace VRItoMelbetraAAOBridge.Tests
{
    /// <summary>
    /// A panel on one end of a socat pseudo-terminal pair and the WebAPI stand-in on a free
    /// loopback port, which Definitions is pointed at.
    /// </summary>
    sealed class PanelBench : IDisposable
    {
        public readonly string BridgePort;
        public readonly WebApiStub.WebApiStub WebApi;
        public readonly StringWriter WebApiLog = new StringWriter();
        private readonly Process socat;
        private readonly SerialPort panel;
        private string shown = "";

        public PanelBench()
        {
            string dir = Directory.CreateTempSubdirectory("vripty").FullName;
            BridgePort = Path.Combine(dir, "bridge");
            string panelPort = Path.Combine(dir, "panel");
            socat = Process.Start("socat", "pty,raw,echo=0,link=" + BridgePort + " pty,raw,echo=0,link=" + panelPort);
            // socat makes the links a moment after it starts, so the panel end can only be opened
            // once both exist.
            Until(() => File.Exists(BridgePort) && File.Exists(panelPort), "the pty pair");
            panel = new SerialPort(panelPort, 115200);
            panel.Open();

            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Definitions.Instance.WebApiPort = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            WebApi = new WebApiStub.WebApiStub(Definitions.Instance.WebApiPort, TextWriter.Synchronized(WebApiLog));
            WebApi.Start();
        }

        public void SetValue(string var, double value)
        {
            lock (WebApi.Values)
            {
                WebApi.Values[var] = value;
            }
        }

        public void Press(string controls)
        {
            panel.Write(controls);
        }

        /// <summary>
        /// Waits until the panel has been sent the text, and forgets what came before it.
        /// </summary>
        public void Shows(string text)
        {
            Until(() =>
            {
                shown += panel.ReadExisting();
                return shown.Contains(text);
            }, "the panel to show \"" + text + "\" in \"" + shown + "\"");
            // Everything up to the end of the match is dropped. With "AXBX" and text "X", "BX"
            // remains, so a second Shows("X") is met only by the later X.
            shown = shown.Substring(shown.IndexOf(text) + text.Length);
        }

        public void Received(string line)
        {
            // The trailing newline stops "btn=1" from matching a logged "btn=12".
            Until(() => WebApiLog.ToString().Contains(line + Environment.NewLine), "the WebAPI to get \"" + line + "\" in\n" + WebApiLog);
        }

        private static void Until(Func<bool> done, string what)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!done())
            {
                // Fails the test once five seconds have passed, checking every 20 ms until then.
                Assert.True(watch.ElapsedMilliseconds < 5000, "Waited in vain for " + what);
                Thread.Sleep(20);
            }
        }

        public void Dispose()
        {
            WebApi.Stop();
            panel.Close();
            socat.Kill();
            socat.WaitForExit();
        }
    }
}
