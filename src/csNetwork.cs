using System;
using System.Collections.Concurrent;
using System.Net.Sockets;
using System.Threading;

/// <summary>
/// The game's session with its server. The setting GAMESERVER_ADDRESS ("host" or "host:port")
/// names the server; without it the session goes to this machine, at the port the caller gives.
/// Every callback runs from Poll, on the main thread.
/// </summary>
public class csNetwork {
	public enum ContentsType { Audio, Binary }

	public class typeNotify {
		public int nNotifyType;
		public int nParam1;
		public int nParam2;

		public typeNotify() {
		}

		public typeNotify(byte[] src) {
			nNotifyType = read(src, 0);
			nParam1 = read(src, 4);
			nParam2 = read(src, 8);
		}

		private static int read(byte[] src, int at) {
			return src != null && src.Length >= at + 4 ? BitConverter.ToInt32(src, at) : 0;
		}

		public byte[] ToBytes() {
			byte[] b = new byte[12];
			BitConverter.GetBytes(nNotifyType).CopyTo(b, 0);
			BitConverter.GetBytes(nParam1).CopyTo(b, 4);
			BitConverter.GetBytes(nParam2).CopyTo(b, 8);
			return b;
		}
	}

	public struct typeFindMatch {
		public short MaxRP;
		public short MinRP;
		public short MinLC;
		public int[] MatchedRID;
	}

	public static int nRoomID;
	public Action<int, ContentsType, byte[]> cbTalk;
	public Action<int> cbDisconnect;

	private TcpClient client;
	private volatile bool bConnected;
	private Action<bool> cbConnected;
	private Action<typeNotify> cbSystemNotify;
	private ConcurrentQueue<Action> events = new ConcurrentQueue<Action>();

	public void Connect(string host, int port, Action<bool> onConnected, Action<string> onNotification) {
		Disconnect();
		cbConnected = onConnected;
		string address = Environment.GetEnvironmentVariable("GAMESERVER_ADDRESS");
		host = "127.0.0.1";
		if (!string.IsNullOrEmpty(address)) {
			string[] parts = address.Split(':');
			host = parts[0];
			if (parts.Length > 1) port = int.Parse(parts[1]);
		}
		TcpClient c = new TcpClient();
		client = c;
		new Thread(() => {
			bool ok = false;
			try {
				ok = c.ConnectAsync(host, port).Wait(5000);
			} catch (Exception) {
			}
			if (c != client) return;
			bConnected = ok;
			events.Enqueue(() => { if (cbConnected != null) cbConnected(ok); });
			if (ok) receive(c);
		}) { IsBackground = true }.Start();
	}

	private void receive(TcpClient c) {
		try {
			byte[] buf = new byte[4096];
			while (c.GetStream().Read(buf, 0, buf.Length) > 0) {
			}
		} catch (Exception) {
		}
		if (c != client) return;
		bConnected = false;
		events.Enqueue(() => { if (cbConnected != null) cbConnected(false); });
	}

	public bool isConnected() {
		return bConnected;
	}

	public void Disconnect() {
		TcpClient c = client;
		client = null;
		bConnected = false;
		if (c != null) c.Close();
	}

	public void SetCallBacks(Action<bool> onConnected, Action<typeNotify> onSystemNotify) {
		cbConnected = onConnected;
		cbSystemNotify = onSystemNotify;
	}

	public void Poll() {
		Action a;
		while (events.TryDequeue(out a)) a();
	}

	public void SetLocale() {
	}

	public void EnterRoom(int nRoom) {
	}

	public void EnterRoom(int nRoom, Action<int> onEnter) {
	}

	public void FindMatch(typeFindMatch cond, Action<player, player> onFound) {
	}

	public void ReqURL(string url, Action<TextFile> onAck) {
	}

	public void Talk(int nNotifyType, int nParam1, int nParam2 = 0) {
	}
}
