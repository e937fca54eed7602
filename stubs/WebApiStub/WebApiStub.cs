// A stand-in for the AAO WebAPI, the simulator host's server, which is not rebuilt here. It
// answers GET /webapi?json=... on 127.0.0.1 with the CommObject it was sent: getvars and
// getstringvars filled from the values it holds (setvars set them; a name it doesn't hold answers
// 0 or ""), and it prints each button and trigger it receives.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace WebApiStub
{
    public class WebApiStub
    {
        public readonly Dictionary<string, double> Values = new Dictionary<string, double>();
        public readonly Dictionary<string, string> Strings = new Dictionary<string, string>();
        private readonly HttpListener listener = new HttpListener();
        private readonly TextWriter log;

        public WebApiStub(int port, TextWriter log)
        {
            this.log = log;
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        }

        public void Start()
        {
            listener.Start();
            Task.Run(Serve);
        }

        public void Stop()
        {
            listener.Close();
        }

        private async Task Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }
                byte[] body = Encoding.UTF8.GetBytes(Answer(context.Request.QueryString["json"] ?? "{}"));
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        private string Answer(string json)
        {
            JObject comm = JObject.Parse(json);
            lock (Values)
            {
                foreach (JObject v in Items(comm, "setvars"))
                    Values[(string)v["var"]] = (double)v["value"];
                foreach (JObject v in Items(comm, "getvars"))
                    v["value"] = Values.GetValueOrDefault((string)v["var"]);
                foreach (JObject v in Items(comm, "getstringvars"))
                    v["value"] = Strings.GetValueOrDefault((string)v["var"], "");
            }
            foreach (JObject b in Items(comm, "buttons"))
                log.WriteLine("button dev=" + b["dev"] + " chn=" + b["chn"] + " btn=" + b["btn"]);
            foreach (JObject t in Items(comm, "triggers"))
                log.WriteLine("trigger evt=" + t["evt"] + " value=" + t["value"]);
            return comm.ToString(Formatting.None);
        }

        private static IEnumerable<JObject> Items(JObject comm, string name)
        {
            return comm[name] is JArray list ? list.OfType<JObject>() : Enumerable.Empty<JObject>();
        }

        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 9080;
            Console.WriteLine("WebApiStub: a stand-in for the AAO WebAPI, not the real server.");
            new WebApiStub(port, Console.Out).Start();
            Console.WriteLine("Listening on http://127.0.0.1:" + port + "/webapi; Ctrl+C ends it.");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
