using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

/// <summary>
/// One message between the game's session and its server, the same code on both ends. On the
/// wire: the body's length (4 bytes), then the body: a command byte, then its fields in order,
/// ints as 4 bytes, texts and byte blocks as their length and their bytes (texts in UTF-8).
/// </summary>
public class NetPacket {
	/// <summary>Client to server: LOCALE country; ENTER room; FIND maxRP minRP minLC; TALK type
	/// data; URL id url. Server to client: ENTER room; FIND room p1 p2 (RID 0 = none; a player is
	/// RID name win lose victory); TALK from type data; URL id text (id 0 = pushed); LEFT rid;
	/// NOTICE text; SYSTEM type p1 p2.</summary>
	public const byte LOCALE = 1;
	public const byte ENTER = 2;
	public const byte FIND = 3;
	public const byte TALK = 4;
	public const byte URL = 5;
	public const byte LEFT = 6;
	public const byte NOTICE = 7;
	public const byte SYSTEM = 8;

	public byte command;
	private List<byte> body = new List<byte>();
	private int nRead;

	public NetPacket(byte command) {
		this.command = command;
	}

	public NetPacket put(int n) {
		body.AddRange(BitConverter.GetBytes(n));
		return this;
	}

	public NetPacket put(byte[] b) {
		put(b.Length);
		body.AddRange(b);
		return this;
	}

	public NetPacket put(string s) {
		return put(Encoding.UTF8.GetBytes(s ?? string.Empty));
	}

	public int getInt() {
		nRead += 4;
		return BitConverter.ToInt32(body.ToArray(), nRead - 4);
	}

	public byte[] getBytes() {
		int n = getInt();
		nRead += n;
		return body.GetRange(nRead - n, n).ToArray();
	}

	public string getString() {
		return Encoding.UTF8.GetString(getBytes());
	}

	public void send(Stream stream) {
		byte[] frame = new byte[body.Count + 5];
		BitConverter.GetBytes(body.Count + 1).CopyTo(frame, 0);
		frame[4] = command;
		body.CopyTo(frame, 5);
		lock (stream) {
			stream.Write(frame, 0, frame.Length);
		}
	}

	/// <summary>The next message, or null when the stream has ended.</summary>
	public static NetPacket receive(Stream stream) {
		byte[] size = readFully(stream, 4);
		if (size == null) return null;
		byte[] data = readFully(stream, BitConverter.ToInt32(size, 0));
		if (data == null || data.Length == 0) return null;
		NetPacket p = new NetPacket(data[0]);
		for (int i = 1; i < data.Length; i++) p.body.Add(data[i]);
		return p;
	}

	private static byte[] readFully(Stream stream, int n) {
		byte[] b = new byte[n];
		for (int got = 0; got < n;) {
			int r = stream.Read(b, got, n - got);
			if (r <= 0) return null;
			got += r;
		}
		return b;
	}
}
