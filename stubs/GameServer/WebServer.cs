// Stand-in for the game's web host (www.gamehost.example), on 127.0.0.1. It answers plain HTTP GETs,
// also when it is used as the HTTP proxy, and serves the pictures that the game's URLs name as blank
// placeholder images: any picture under /mobile_games/images/, and under /jsp/upfolder/ only the
// pictures that exist there (the default picture; nobody uploads a photo to this stand-in).
using System;
using System.IO;
using System.IO.Compression;
using System.Net.Sockets;
using System.Text;

namespace GameServer {
	public class WebServer : Listener {
		public const string DefaultPicture = "elroro2013";
		public WebServer(int port) : base(port) {
		}

		protected override void Serve(TcpClient client) {
			using (client) {
				try {
					NetworkStream stream = client.GetStream();
					StreamReader reader = new StreamReader(stream, Encoding.ASCII);
					string request = reader.ReadLine();
					while (!string.IsNullOrEmpty(reader.ReadLine())) { }
					string[] parts = (request ?? "").Split(' ');
					byte[] body = parts.Length > 1 && parts[0] == "GET" ? Picture(PathOf(parts[1])) : null;
					string head = body == null ? "HTTP/1.1 404 Not Found\r\nContent-Length: 0\r\n"
						: "HTTP/1.1 200 OK\r\nContent-Type: image/png\r\nContent-Length: " + body.Length + "\r\n";
					byte[] headBytes = Encoding.ASCII.GetBytes(head + "Connection: close\r\n\r\n");
					stream.Write(headBytes, 0, headBytes.Length);
					if (body != null) stream.Write(body, 0, body.Length);
				} catch (IOException) {
				}
			}
		}

		static string PathOf(string target) {
			Uri uri;
			if (Uri.TryCreate(target, UriKind.Absolute, out uri)) return uri.AbsolutePath;
			int q = target.IndexOf('?');
			return q < 0 ? target : target.Substring(0, q);
		}

		/// <summary>The picture a path names, or null when there is none.</summary>
		public static byte[] Picture(string path) {
			if (!path.EndsWith(".jpg")) return null;
			if (path.StartsWith("/mobile_games/images/")) return BlankPng(100, 100);
			if (path == "/jsp/upfolder/" + DefaultPicture + ".jpg") return BlankPng(120, 120);
			return null;
		}

		public static byte[] BlankPng(int width, int height) {
			MemoryStream raw = new MemoryStream();
			using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Optimal, true)) {
				byte[] row = new byte[1 + width * 3];
				for (int y = 0; y < height; y++) z.Write(row, 0, row.Length);
			}
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] header = new byte[13];
			Put(header, 0, width);
			Put(header, 4, height);
			header[8] = 8;
			header[9] = 2;
			Chunk(png, "IHDR", header);
			Chunk(png, "IDAT", raw.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void Chunk(MemoryStream png, string type, byte[] data) {
			byte[] block = new byte[data.Length + 12];
			Put(block, 0, data.Length);
			Encoding.ASCII.GetBytes(type, 0, 4, block, 4);
			Array.Copy(data, 0, block, 8, data.Length);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < block.Length - 4; i++) {
				crc ^= block[i];
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			Put(block, block.Length - 4, (int)~crc);
			png.Write(block, 0, block.Length);
		}

		static void Put(byte[] b, int at, int n) {
			b[at] = (byte)(n >> 24);
			b[at + 1] = (byte)(n >> 16);
			b[at + 2] = (byte)(n >> 8);
			b[at + 3] = (byte)n;
		}
	}
}
