// Stand-in for the Unity engine (UnityEngine): networking between the game instances of this process,
// the master server call (it only logs), WWW (a real HTTP GET) and Ping.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reflection;

namespace UnityEngine
{
	public enum NetworkPeerType { Disconnected, Server, Client }
	public enum RPCMode { Others, OthersBuffered, All, AllBuffered }
	public enum NetworkConnectionError { NoError, CreateSocketOrThreadFailure, ConnectionFailed }
	public enum NetworkStateSynchronization { Off, ReliableDeltaCompressed }
	public enum NetworkDisconnection { Disconnected }

	[AttributeUsage(AttributeTargets.Method)]
	public class RPC : Attribute { }

	public struct NetworkPlayer
	{
		internal int index;
		public int port;
		internal NetworkPlayer(int index, int port = 0) { this.index = index; this.port = port; }
		public static bool operator ==(NetworkPlayer a, NetworkPlayer b) => a.index == b.index;
		public static bool operator !=(NetworkPlayer a, NetworkPlayer b) => a.index != b.index;
		public override bool Equals(object o) => o is NetworkPlayer p && p == this;
		public override int GetHashCode() => index;
		public override string ToString() => index.ToString();
	}

	public struct NetworkViewID
	{
		internal int id;
		internal NetworkPlayer owner;
		public NetworkViewID(int id, NetworkPlayer owner) { this.id = id; this.owner = owner; }
		public static bool operator ==(NetworkViewID a, NetworkViewID b) => a.id == b.id;
		public static bool operator !=(NetworkViewID a, NetworkViewID b) => a.id != b.id;
		public override bool Equals(object o) => o is NetworkViewID v && v == this;
		public override int GetHashCode() => id;
	}

	public struct NetworkMessageInfo
	{
		public NetworkPlayer sender;
		public double timestamp;
	}

	public class HostData
	{
		public string gameName, comment;
		public string[] ip;
		public int port, connectedPlayers, playerLimit;
		public bool passwordProtected;
	}

	public class NetworkView : Behaviour
	{
		public NetworkViewID viewID;
		public NetworkStateSynchronization stateSynchronization = NetworkStateSynchronization.ReliableDeltaCompressed;
		public bool isMine => viewID.owner == Network.player;

		public void RPC(string name, RPCMode mode, params object[] args)
		{
			Peer me = GameInstance.Current.net;
			if (me.type == NetworkPeerType.Disconnected)
			{
				Debug.Log("Can't send RPC function since no connection was started");
				return;
			}
			Message m = new Message { view = viewID, method = name, args = args, sender = me.player, time = Network.time, frame = Time.frameCount };
			Peer server = me.server.net;
			if (mode == RPCMode.AllBuffered || mode == RPCMode.OthersBuffered) server.buffer.Add(m);
			foreach (GameInstance i in server.clients.Prepend(me.server))
				if (i != GameInstance.Current || mode == RPCMode.All || mode == RPCMode.AllBuffered) i.net.queue.Add(m);
		}
	}

	class Message
	{
		public NetworkViewID view;
		public string method;
		public object[] args;
		public NetworkPlayer sender;
		public double time;
		public int frame;
	}

	// What one instance is on the network.
	class Peer
	{
		public NetworkPeerType type;
		public NetworkPlayer player = new NetworkPlayer(-1);
		public GameInstance server;
		public List<GameInstance> clients = new List<GameInstance>();
		public List<Message> buffer = new List<Message>(), queue = new List<Message>();
		public int port, maxConnections, nextPlayer;
		public bool running = true;

		public void Reset()
		{
			type = NetworkPeerType.Disconnected;
			player = new NetworkPlayer(-1);
			server = null;
			clients.Clear();
			buffer.Clear();
			running = true;
		}
	}

	public static class Network
	{
		static Peer me => GameInstance.Current.net;
		static int lastViewID = 100;
		public static float sendRate = 15;
		public static NetworkPeerType peerType => me.type;
		public static bool isServer => me.type == NetworkPeerType.Server;
		public static bool isClient => me.type == NetworkPeerType.Client;
		public static NetworkPlayer player => me.player;
		/// <summary>
		/// This is the frame clock, so every instance of the process reads the same value. Unity's
		/// Network.time is a clock kept in step between peers.
		/// </summary>
		public static double time => Time.time;
		public static int maxConnections => me.maxConnections;
		public static bool isMessageQueueRunning { get { return me.running; } set { me.running = value; } }
		public static NetworkPlayer[] connections => isServer ? me.clients.Select(c => c.net.player).ToArray() : isClient ? new[] { new NetworkPlayer(0) } : new NetworkPlayer[0];

		/// <summary>
		/// This stub always returns false. Unity checks whether the machine has a public IP
		/// address.
		/// </summary>
		public static bool HavePublicAddress() => false;
		/// <summary>
		/// This stub ignores the prefix. Unity stamps it on outgoing network messages.
		/// </summary>
		public static void SetLevelPrefix(int prefix) { }
		/// <summary>
		/// This stub does nothing. Unity turns sending on or off for that group.
		/// </summary>
		public static void SetSendingEnabled(int group, bool enabled) { }
		public static NetworkViewID AllocateViewID() => new NetworkViewID(++lastViewID, player);
		public static void RemoveRPCs(NetworkPlayer p) => me.buffer.RemoveAll(m => m.sender == p);

		/// <summary>
		/// This stub ignores useNat. In Unity it turns on NAT punchthrough for the server.
		/// </summary>
		public static NetworkConnectionError InitializeServer(int connections, int port, bool useNat)
		{
			if (GameInstance.All.Any(i => i.net.type == NetworkPeerType.Server && i.net.port == port))
				return NetworkConnectionError.CreateSocketOrThreadFailure;
			me.Reset();
			me.type = NetworkPeerType.Server;
			me.player = new NetworkPlayer(0, port);
			me.server = GameInstance.Current;
			me.port = port;
			me.maxConnections = connections;
			me.nextPlayer = 1;
			Post(GameInstance.Current, "OnServerInitialized");
			return NetworkConnectionError.NoError;
		}

		// Reaches the server of this process at that loopback address and port.
		public static NetworkConnectionError Connect(HostData host)
		{
			GameInstance server = GameInstance.All.FirstOrDefault(i => i.net.type == NetworkPeerType.Server && i.net.port == host.port && host.ip[0].StartsWith("127."));
			if (server == null)
			{
				Post(GameInstance.Current, "OnFailedToConnect", NetworkConnectionError.ConnectionFailed);
				return NetworkConnectionError.NoError;
			}
			me.Reset();
			me.type = NetworkPeerType.Client;
			me.server = server;
			me.player = new NetworkPlayer(server.net.nextPlayer++);
			server.net.clients.Add(GameInstance.Current);
			Post(GameInstance.Current, "OnConnectedToServer");
			Post(server, "OnPlayerConnected", me.player);
			me.queue.AddRange(server.net.buffer);
			return NetworkConnectionError.NoError;
		}

		public static void Disconnect()
		{
			GameInstance self = GameInstance.Current;
			if (me.type == NetworkPeerType.Server)
				foreach (GameInstance c in me.clients.ToList())
				{
					c.net.Reset();
					Post(c, "OnDisconnectedFromServer", NetworkDisconnection.Disconnected);
				}
			else if (me.type == NetworkPeerType.Client)
			{
				me.server.net.clients.Remove(self);
				Post(me.server, "OnPlayerDisconnected", me.player);
			}
			else return;
			me.Reset();
			Broadcast(self, new Message { method = "OnDisconnectedFromServer", args = new object[] { NetworkDisconnection.Disconnected } });
		}

		// An engine message to every behaviour of an instance, on its next frame.
		static void Post(GameInstance i, string message, object arg = null) =>
			i.net.queue.Add(new Message { method = message, args = arg == null ? new object[0] : new[] { arg }, frame = Time.frameCount });

		static void Broadcast(GameInstance i, Message m)
		{
			foreach (GameObject g in i.Active())
				foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
					GameInstance.Send(b, m.method, m.args);
		}

		// Runs the messages that reached this instance before this frame, while its queue runs.
		internal static void Deliver(GameInstance i)
		{
			while (i.net.running && i.net.queue.Count > 0 && i.net.queue[0].frame < Time.frameCount)
			{
				Message m = i.net.queue[0];
				i.net.queue.RemoveAt(0);
				if (m.view.id == 0)
				{
					Broadcast(i, m);
					continue;
				}
				NetworkView view = i.Active().Select(g => g.networkView).FirstOrDefault(v => v && v.viewID == m.view);
				if (view) foreach (MonoBehaviour b in view.gameObject.components.OfType<MonoBehaviour>().ToList())
				{
					MethodInfo method = b.GetType().GetMethod(m.method);
					if (method == null || method.GetCustomAttribute<RPC>() == null) continue;
					object[] args = m.args;
					if (method.GetParameters().Length == args.Length + 1)
						args = args.Append(new NetworkMessageInfo { sender = m.sender, timestamp = m.time }).ToArray();
					GameInstance.Invoke(b, method, args);
				}
			}
		}
	}

	public static class MasterServer
	{
		public static void RegisterHost(string gameType, string gameName, string comment) => Debug.Log("MasterServer.RegisterHost " + gameType + " " + gameName);
	}

	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
		public string text = string.Empty, error;

		// The request completes here, before the coroutine that yields it resumes.
		public WWW(string url)
		{
			try
			{
				HttpResponseMessage r = client.GetAsync(url).Result;
				text = r.Content.ReadAsStringAsync().Result;
				if (!r.IsSuccessStatusCode) error = (int)r.StatusCode + " " + r.ReasonPhrase;
			}
			catch (Exception e)
			{
				error = e.GetBaseException().Message;
			}
		}

		public static string EscapeURL(string s) => Uri.EscapeDataString(s);
	}

	// A ping is never done in the frame it starts: time stays -1, as in Unity.
	public class Ping
	{
		public int time = -1;
		public Ping(string address) { }
	}
}
