/*
 * Keeps one TCP session with the server and turns what arrives into callbacks. Connect starts a
 * background thread that tries to connect for up to five seconds and then keeps reading NetPacket
 * messages on that same thread. Each result is queued as an action, and Poll runs the queued
 * actions, so dispatch and the callbacks run on Poll's caller. Requests go out through send on the
 * caller's thread. Replies to room entries are paired with their requests by order, and page
 * replies by a running id.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;

/// <summary>
/// The game's session with its server. The setting GAMESERVER_ADDRESS ("host" or "host:port")
/// names the server; without it the session goes to this machine, at the port the caller gives.
/// Rooms, matches, the relay of room messages and the server's pages all go over the session
/// (see NetPacket). Every callback runs from Poll, on the main thread; a lost session is reported
/// as a failed connection.
/// </summary>
public class csNetwork {
	public enum ContentsType { Audio, Binary }

	public class typeNotify {
		public int nNotifyType;
		public int nParam1;
		public int nParam2;

		public typeNotify() {
		}

		/// <summary>
		/// Reads three ints in the machine's byte order at offsets 0, 4 and 8; a field that does
		/// not fit gives 0, so an 8-byte array sets nNotifyType and nParam1 and leaves nParam2 at
		/// 0.
		/// </summary>
		public typeNotify(byte[] src) {
			nNotifyType = read(src, 0);
			nParam1 = read(src, 4);
			nParam2 = read(src, 8);
		}

		private static int read(byte[] src, int at) {
			return src != null && src.Length >= at + 4 ? BitConverter.ToInt32(src, at) : 0;
		}

		/// <summary>
		/// Writes the same 12-byte layout the byte constructor reads, so the two round-trip.
		/// </summary>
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

	/// <summary>
	/// Static, so it is shared by all instances; set by an ENTER reply and by a FIND reply that
	/// names a first player.
	/// </summary>
	public static int nRoomID;
	public Action<int, ContentsType, byte[]> cbTalk;
	public Action<int> cbDisconnect;

	private TcpClient client;
	private Stream stream;
	private volatile bool bConnected;
	private Action<bool> cbConnected;
	private Action<string> cbNotify;
	private Action<typeNotify> cbSystemNotify;
	/// <summary>
	/// Callbacks wait here in the order EnterRoom sent them, and each ENTER reply takes the oldest;
	/// null entries keep that order intact.
	/// </summary>
	private Queue<Action<int>> cbEnterRoom = new Queue<Action<int>>();
	private Action<player, player> cbFindMatch;
	private Action<TextFile> cbLastURL;
	/// <summary>
	/// Page callbacks keyed by the request id taken from nLastURL.
	/// </summary>
	private Dictionary<int, Action<TextFile>> urlWaiting = new Dictionary<int, Action<TextFile>>();
	private int nLastURL;
	private ConcurrentQueue<Action> events = new ConcurrentQueue<Action>();

	public void Connect(string host, int port, Action<bool> onConnected, Action<string> onNotification) {
		// Replaces client before the new thread starts, so the old thread's c != client checks
		// keep it from reporting.
		Disconnect();
		cbConnected = onConnected;
		cbNotify = onNotification;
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
				// A timeout makes Wait return false and a failed connect throws; in both cases ok
				// stays false and cbConnected(false) is queued.
				ok = c.ConnectAsync(host, port).Wait(5000);
			} catch (Exception) {
			}
			// A later Connect or Disconnect has replaced client, so this attempt's result is
			// dropped.
			if (c != client) return;
			if (ok) stream = c.GetStream();
			bConnected = ok;
			events.Enqueue(() => { if (cbConnected != null) cbConnected(ok); });
			if (ok) receive(c, stream);
		}) { IsBackground = true }.Start();
	}

	private void receive(TcpClient c, Stream s) {
		try {
			NetPacket p;
			while ((p = NetPacket.receive(s)) != null) {
				// Copies p because the loop variable is shared by every closure; without this,
				// queued closures could dispatch a later packet.
				NetPacket msg = p;
				events.Enqueue(() => dispatch(msg));
			}
		} catch (Exception) {
		}
		if (c != client) return;
		bConnected = false;
		events.Enqueue(() => { if (cbConnected != null) cbConnected(false); });
	}

	private void dispatch(NetPacket p) {
		switch (p.command) {
			case NetPacket.ENTER:
				nRoomID = p.getInt();
				// A reply with nothing queued, as after Disconnect cleared the queue, still sets
				// nRoomID.
				Action<int> cb = cbEnterRoom.Count > 0 ? cbEnterRoom.Dequeue() : null;
				if (cb != null) cb(nRoomID);
				break;
			case NetPacket.FIND:
				int nRoom = p.getInt();
				player p1 = readPlayer(p);
				player p2 = readPlayer(p);
				// A "none yet" reply has RID 0 for the first player, which readPlayer turns into
				// null, so nRoomID is kept but cbFindMatch still gets (null, null).
				if (p1 != null) nRoomID = nRoom;
				if (cbFindMatch != null) cbFindMatch(p1, p2);
				break;
			case NetPacket.TALK:
				int idFrom = p.getInt();
				ContentsType type = (ContentsType)p.getInt();
				if (cbTalk != null) cbTalk(idFrom, type, p.getBytes());
				break;
			case NetPacket.URL:
				int id = p.getInt();
				Action<TextFile> onAck;
				// An id with no waiting entry goes to the callback of the latest ReqURL.
				if (urlWaiting.TryGetValue(id, out onAck)) urlWaiting.Remove(id);
				else onAck = cbLastURL;
				if (onAck != null) onAck(new TextFile(p.getString()));
				break;
			case NetPacket.LEFT:
				if (cbDisconnect != null) cbDisconnect(p.getInt());
				break;
			case NetPacket.NOTICE:
				if (cbNotify != null) cbNotify(p.getString());
				break;
			case NetPacket.SYSTEM:
				typeNotify n = new typeNotify();
				n.nNotifyType = p.getInt();
				n.nParam1 = p.getInt();
				n.nParam2 = p.getInt();
				if (cbSystemNotify != null) cbSystemNotify(n);
				break;
		}
	}

	private static player readPlayer(NetPacket p) {
		player pl = new player();
		pl.RID = p.getInt();
		pl.Name = p.getString();
		pl.Win = p.getInt();
		pl.Lose = p.getInt();
		pl.Victory = p.getInt();
		return pl.RID == 0 ? null : pl;
	}

	private void send(NetPacket p) {
		// Reads stream once so that the check and the write use the same object; a failed write is
		// dropped and the loss shows up in the read loop.
		Stream s = stream;
		if (!bConnected || s == null) return;
		try {
			p.send(s);
		} catch (Exception) {
		}
	}

	public bool isConnected() {
		return bConnected;
	}

	public void Disconnect() {
		TcpClient c = client;
		client = null;
		stream = null;
		bConnected = false;
		cbEnterRoom.Clear();
		// Closing ends the reader's blocking read; client is already null, so that thread reports
		// nothing.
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
		send(new NetPacket(NetPacket.LOCALE).put(MainApp.getInstance.strContryCode));
	}

	public void EnterRoom(int nRoom) {
		EnterRoom(nRoom, null);
	}

	public void EnterRoom(int nRoom, Action<int> onEnter) {
		// Nothing is queued while disconnected, which keeps the queue in step with the replies.
		if (!bConnected) return;
		cbEnterRoom.Enqueue(onEnter);
		send(new NetPacket(NetPacket.ENTER).put(nRoom));
	}

	public void FindMatch(typeFindMatch cond, Action<player, player> onFound) {
		// Only the latest onFound is kept.
		cbFindMatch = onFound;
		send(new NetPacket(NetPacket.FIND).put(cond.MaxRP).put(cond.MinRP).put(cond.MinLC));
	}

	public void ReqURL(string url, Action<TextFile> onAck) {
		if (!bConnected) return;
		cbLastURL = onAck;
		// Ids start at 1 and are never reused while this object lives.
		urlWaiting[++nLastURL] = onAck;
		send(new NetPacket(NetPacket.URL).put(nLastURL).put(url));
	}

	public void Talk(int nNotifyType, int nParam1, int nParam2 = 0) {
		typeNotify n = new typeNotify();
		n.nNotifyType = nNotifyType;
		n.nParam1 = nParam1;
		n.nParam2 = nParam2;
		// Goes out as Binary content; the receiver's cbTalk gets these 12 bytes, which
		// typeNotify(byte[]) reads back.
		send(new NetPacket(NetPacket.TALK).put((int)ContentsType.Binary).put(n.ToBytes()));
	}
}
