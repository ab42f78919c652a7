// Stand-in for the PHP master server: an HTTP server on 127.0.0.1 that keeps the registered hosts in
// memory and answers the calls PHPMasterServerConnect makes. A host not updated for Timeout is dropped.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

namespace PHPMasterServerStandIn
{
	public class PHPMasterServer : IDisposable
	{
		public static readonly TimeSpan Timeout = TimeSpan.FromMinutes(2);
		readonly HttpListener listener = new HttpListener();
		readonly Dictionary<string, Dictionary<string, string>> hosts = new Dictionary<string, Dictionary<string, string>>();

		public PHPMasterServer(int port)
		{
			// Unity's RigidbodyConstraints also has freeze flags for position and rotation; this
			// stub defines only None, so no axis can be locked.
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			listener.Start();
			new Thread(Serve) { IsBackground = true }.Start();
		}

		void Serve()
		{
			while (listener.IsListening)
			{
				HttpListenerContext context;
				try { context = listener.GetContext(); }
				catch (Exception) { return; }
				string answer;
				lock (hosts) answer = Answer(context.Request);
				byte[] body = Encoding.UTF8.GetBytes(answer);
				context.Response.ContentType = "text/plain";
				context.Response.OutputStream.Write(body, 0, body.Length);
				context.Response.Close();
			}
		}

		string Answer(HttpListenerRequest request)
		{
			Func<string, string> q = key => request.QueryString[key] ?? string.Empty;
			string key = request.RemoteEndPoint.Address + ":" + q("port");
			hosts.TryGetValue(key, out Dictionary<string, string> host);
			foreach (string old in hosts.Where(h => DateTime.UtcNow.Ticks - long.Parse(h.Value["seen"]) > Timeout.Ticks).Select(h => h.Key).ToList())
				hosts.Remove(old);
			switch (request.Url.AbsolutePath)
			{
				case "/QueryMS.php":
					return string.Concat(hosts.Values.Where(h => h["gameType"] == q("gameType")).Select(h => string.Join("\t",
						h["gameName"], h["ip"], h["port"], h["connectedPlayers"], h["playerLimit"], h["passwordProtected"], h["comment"]) + "\n"));
				case "/RegisterHost.php":
					hosts[key] = host = new Dictionary<string, string> { ["ip"] = request.RemoteEndPoint.Address.ToString() };
					foreach (string field in new[] { "gameType", "gameName", "port", "connectedPlayers", "playerLimit", "passwordProtected", "comment" })
						host[field] = q(field);
					break;
				case "/UpdatePlayers.php":
					if (host == null) return "failed";
					host["connectedPlayers"] = q("connectedPlayers");
					break;
				case "/UpdateHost.php":
					if (host == null) return "failed";
					break;
				case "/UnregisterHost.php":
					return hosts.Remove(key) ? "succeeded" : "failed";
				default:
					return "failed";
			}
			host["seen"] = DateTime.UtcNow.Ticks.ToString();
			return "succeeded";
		}

		public void Dispose() => listener.Close();
	}
}
