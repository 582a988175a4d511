// Stand-in for the game's server, its session part, on 127.0.0.1: the game's sessions log in
// through its pages, move between rooms (0 lobby, 1 match queue, -888 away, game rooms from
// 0x10000000), are paired by stake in the match queue, and have their room messages relayed to
// every member of the room, the sender too, in one order. A player who drops is announced to
// the room.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;

namespace GameServer {
	public class Session {
		public Stream Stream;
		public Account Account;
		public string Country = "";
		public int Room;
		public bool Waiting;
		public int Stake;

		public int RID { get { return Account == null ? 0 : Account.RID; } }

		public void Send(NetPacket p) {
			try {
				p.send(Stream);
			} catch (Exception) {
			}
		}
	}

	public class Server : Listener {
		public const int FirstGameRoom = 0x10000000;
		public readonly Pages Pages = new Pages();
		readonly List<Session> sessions = new List<Session>();
		readonly Dictionary<int, Account[]> rooms = new Dictionary<int, Account[]>();
		readonly object sync = new object();
		int nextRoom = FirstGameRoom;

		public Server(int port) : base(port) {
		}

		public override void Stop() {
			base.Stop();
			lock (sync) {
				foreach (Session s in sessions) s.Stream.Close();
			}
		}

		protected override void Serve(TcpClient client) {
			Session s = new Session { Stream = client.GetStream() };
			lock (sync) sessions.Add(s);
			try {
				NetPacket p;
				while ((p = NetPacket.receive(s.Stream)) != null) {
					lock (sync) Handle(s, p);
				}
			} catch (Exception) {
			}
			s.Stream.Close();
			lock (sync) {
				sessions.Remove(s);
				if (s.Room >= FirstGameRoom) {
					foreach (Session other in Members(s.Room)) other.Send(new NetPacket(NetPacket.LEFT).put(s.RID));
				}
			}
		}

		List<Session> Members(int room) {
			return sessions.FindAll(x => x.Room == room);
		}

		void Handle(Session s, NetPacket p) {
			switch (p.command) {
				case NetPacket.LOCALE:
					s.Country = p.getString();
					break;
				case NetPacket.ENTER:
					s.Room = p.getInt();
					s.Waiting = false;
					s.Send(new NetPacket(NetPacket.ENTER).put(s.Room));
					break;
				case NetPacket.FIND:
					int maxRP = p.getInt();
					p.getInt();
					Find(s, maxRP, p.getInt());
					break;
				case NetPacket.TALK:
					int type = p.getInt();
					byte[] data = p.getBytes();
					if (s.Room < FirstGameRoom) break;
					foreach (Session member in Members(s.Room)) member.Send(new NetPacket(NetPacket.TALK).put(s.RID).put(type).put(data));
					break;
				case NetPacket.URL:
					int id = p.getInt();
					s.Send(new NetPacket(NetPacket.URL).put(id).put(Pages.Answer(s, p.getString())));
					break;
			}
		}

		/// <summary>A match request: a rematch with the player -maxRP of the same room, or a pairing
		/// with a player waiting in the queue for the same stake; else the answer is "none yet".</summary>
		void Find(Session s, int maxRP, int stake) {
			Account[] pair;
			if (maxRP < 0 && rooms.TryGetValue(s.Room, out pair) && Members(s.Room).Exists(x => x.RID == -maxRP)) {
				Start(s.Room, pair[0], pair[1], stake);
				return;
			}
			Session partner = s.Account == null || s.Room != 1 ? null : sessions.Find(x => x != s && x.Waiting && x.Room == 1 && x.Stake == stake);
			if (partner == null) {
				if (s.Account != null && s.Room == 1) {
					s.Waiting = true;
					s.Stake = stake;
				}
				s.Send(Match(0, null, null));
				return;
			}
			int room = nextRoom++;
			partner.Waiting = s.Waiting = false;
			partner.Room = s.Room = room;
			rooms[room] = new Account[] { partner.Account, s.Account };
			Start(room, partner.Account, s.Account, stake);
		}

		void Start(int room, Account p1, Account p2, int stake) {
			string record = Pages.NewGame(p1, p2, stake);
			foreach (Session member in Members(room)) {
				member.Send(Match(room, p1, p2));
				member.Send(new NetPacket(NetPacket.URL).put(0).put(record));
			}
		}

		static NetPacket Match(int room, Account p1, Account p2) {
			NetPacket p = new NetPacket(NetPacket.FIND).put(room);
			foreach (Account a in new Account[] { p1, p2 }) {
				if (a == null) p.put(0).put("").put(0).put(0).put(0);
				else p.put(a.RID).put(a.Name).put(a.Win).put(a.Lose).put(a.Dollars);
			}
			return p;
		}
	}
}
