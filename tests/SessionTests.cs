using System;
using System.Collections.Generic;
using System.Net.Sockets;
using GameServer;
using Xunit;

/// <summary>The session rules of the server stand-in, through the game's own message code.</summary>
public class SessionTests {
	sealed class Client {
		readonly NetworkStream stream;

		public Client(Server server, string udid) {
			stream = new TcpClient("127.0.0.1", server.Port).GetStream();
			Send(new NetPacket(NetPacket.URL).put(1).put("ACC_LogIn.asp?UDID=" + udid));
			Next(NetPacket.URL);
		}

		public void Send(NetPacket p) {
			p.send(stream);
		}

		public NetPacket Next(byte command) {
			stream.ReadTimeout = 5000;
			NetPacket p = NetPacket.receive(stream);
			Assert.Equal(command, p.command);
			return p;
		}

		public int Enter(int room) {
			Send(new NetPacket(NetPacket.ENTER).put(room));
			return Next(NetPacket.ENTER).getInt();
		}

		public void Find(int maxRP, int stake) {
			Send(new NetPacket(NetPacket.FIND).put(maxRP).put(0).put(stake));
		}

		/// <summary>The room and the two players' RIDs of a match answer (0 when none).</summary>
		public int[] Match() {
			NetPacket p = Next(NetPacket.FIND);
			int room = p.getInt();
			int[] r = { room, 0, 0 };
			for (int i = 1; i <= 2; i++) {
				r[i] = p.getInt();
				p.getString();
				p.getInt();
				p.getInt();
				p.getInt();
			}
			return r;
		}

		public void Talk(int n) {
			Send(new NetPacket(NetPacket.TALK).put(1).put(BitConverter.GetBytes(n)));
		}

		public int Heard() {
			NetPacket p = Next(NetPacket.TALK);
			p.getInt();
			p.getInt();
			return BitConverter.ToInt32(p.getBytes(), 0);
		}

		public void Close() {
			stream.Close();
		}
	}

	[Fact]
	public void MatchesPairWaitingPlayersOfTheSameStakeOnly() {
		Server server = new Server(0);
		server.Start();
		Client a = new Client(server, "a"), b = new Client(server, "b"), c = new Client(server, "c");
		foreach (Client x in new[] { a, b, c }) Assert.Equal(1, x.Enter(1));
		a.Find(0, 10);
		Assert.Equal(new[] { 0, 0, 0 }, a.Match());
		b.Find(0, 100);
		Assert.Equal(new[] { 0, 0, 0 }, b.Match());
		c.Find(0, 10);
		int[] seenByC = c.Match();
		Assert.True(seenByC[0] >= Server.FirstGameRoom);
		Assert.Equal(new[] { seenByC[0], 1, 3 }, a.Match());
		Assert.Equal(new[] { seenByC[0], 1, 3 }, seenByC);
		a.Find(0, 10);
		a.Next(NetPacket.URL);
		Assert.Equal(new[] { 0, 0, 0 }, a.Match());
		server.Stop();
	}

	[Fact]
	public void RoomMessagesReachEveryMemberInOneOrderAndADropIsAnnounced() {
		Server server = new Server(0);
		server.Start();
		Client a = new Client(server, "a"), b = new Client(server, "b"), lobby = new Client(server, "c");
		a.Enter(1);
		b.Enter(1);
		a.Find(0, 0);
		a.Match();
		b.Find(0, 0);
		int[] match = b.Match();
		a.Match();
		a.Next(NetPacket.URL);
		b.Next(NetPacket.URL);
		a.Talk(1);
		b.Talk(2);
		a.Talk(3);
		List<int> heardByA = new List<int> { a.Heard(), a.Heard(), a.Heard() };
		Assert.Equal(heardByA, new List<int> { b.Heard(), b.Heard(), b.Heard() });
		Assert.Equal(new[] { 1, 3 }, heardByA.FindAll(n => n != 2).ToArray());
		lobby.Talk(9);
		b.Find(-1, 0);
		Assert.Equal(match, b.Match());
		Assert.Equal(match, a.Match());
		b.Close();
		a.Next(NetPacket.URL);
		Assert.Equal(2, a.Next(NetPacket.LEFT).getInt());
		server.Stop();
	}
}
