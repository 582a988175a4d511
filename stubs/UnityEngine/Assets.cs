// Stand-in for the Unity engine's assets and downloads (UnityEngine, Unity 4 API). A texture keeps
// only its size, read from a PNG's header; WWW makes a real HTTP GET, through the usual HTTP proxy
// setting (http_proxy) when one is set.
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine {
	public class Texture : Object {
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public sealed class Texture2D : Texture {
		internal Texture2D(byte[] data, string name) {
			this.name = name;
			if (data != null && data.Length >= 24 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G') {
				width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
				height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			} else {
				width = height = 8;
			}
		}
	}

	public sealed class TextAsset : Object {
		public string text { get; private set; }

		internal TextAsset(string text, string name) {
			this.text = text;
			this.name = name;
		}
	}

	public sealed class Font : Object {
	}

	public sealed class AudioClip : Object {
	}

	/// <summary>A sound player: it keeps its clip, volume and settings; no sound is made.</summary>
	public sealed class AudioSource : Behaviour {
		public AudioClip clip { get; set; }
		public float volume { get; set; }
		public float pan { get; set; }
		public float panLevel { get; set; }
		public bool loop { get; set; }
		public bool isPlaying { get; private set; }

		public void Play() {
			isPlaying = clip != null;
		}
	}

	public sealed class WWW {
		static readonly HttpClient client = new HttpClient();
		readonly string url;
		volatile bool done;
		byte[] data = new byte[0];
		string failure;

		public WWW(string url) {
			this.url = url;
			Task.Run(Fetch);
		}

		async Task Fetch() {
			try {
				using (HttpResponseMessage r = await client.GetAsync(url)) {
					data = await r.Content.ReadAsByteArrayAsync();
					if (!r.IsSuccessStatusCode) failure = (int)r.StatusCode + " " + r.ReasonPhrase;
				}
			} catch (Exception e) {
				failure = e.Message;
			}
			done = true;
		}

		public bool isDone { get { return done; } }
		public string error { get { return done ? failure : null; } }
		public byte[] bytes { get { return data; } }
		public string text { get { return Encoding.UTF8.GetString(data); } }
		public Texture2D texture { get { return new Texture2D(data, url.Substring(url.LastIndexOf('/') + 1)); } }
	}
}
