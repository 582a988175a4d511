// Stand-in for the game's server: what its web host and its session server share, a listener on
// 127.0.0.1 that serves each connection on a task of its own.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace GameServer {
	public abstract class Listener {
		readonly TcpListener listener;

		protected Listener(int port) {
			listener = new TcpListener(IPAddress.Loopback, port);
		}

		public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

		public void Start() {
			listener.Start();
			Task.Run(Accept);
		}

		public virtual void Stop() {
			listener.Stop();
		}

		async Task Accept() {
			while (true) {
				TcpClient client;
				try {
					client = await listener.AcceptTcpClientAsync();
				} catch (Exception) {
					return;
				}
				_ = Task.Run(() => Serve(client));
			}
		}

		protected abstract void Serve(TcpClient client);
	}
}
