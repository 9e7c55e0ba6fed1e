// The web stand-in (no Unity counterpart): an HTTP server on 127.0.0.1 answering a blank PNG or a short HTML page.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class WebStandIn
	{
		private static readonly object Gate = new object();
		private static TcpListener _listener;
		private static string _baseAddress;

		/// <summary>The blank image it serves: a 1x1 transparent PNG.</summary>
		public static readonly byte[] BlankPng = MakeBlankPng();

		public const string PageBody = "<html><body>OK</body></html>";

		/// <summary>"http://127.0.0.1:PORT" while running, else null.</summary>
		public static string BaseAddress
		{
			get { lock (Gate) { return _baseAddress; } }
		}

		/// <summary>Starts the server on a free loopback port (once) and returns its base address.</summary>
		public static string Start()
		{
			lock (Gate)
			{
				if (_listener != null)
				{
					return _baseAddress;
				}
				var listener = new TcpListener(IPAddress.Loopback, 0);
				listener.Start();
				_listener = listener;
				_baseAddress = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
				Task.Run(() => AcceptLoop(listener));
				return _baseAddress;
			}
		}

		public static void Stop()
		{
			lock (Gate)
			{
				if (_listener == null)
				{
					return;
				}
				_listener.Stop();
				_listener = null;
				_baseAddress = null;
			}
		}

		private static async Task AcceptLoop(TcpListener listener)
		{
			while (true)
			{
				TcpClient client;
				try
				{
					client = await listener.AcceptTcpClientAsync().ConfigureAwait(false);
				}
				catch (Exception)
				{
					return; // stopped
				}
				_ = Task.Run(() => Serve(client));
			}
		}

		private static async Task Serve(TcpClient client)
		{
			using (client)
			{
				try
				{
					NetworkStream stream = client.GetStream();
					stream.ReadTimeout = 10000;
					string head = await ReadHead(stream).ConfigureAwait(false);
					if (head == null)
					{
						return;
					}
					// WWW sends only GETs, without a body: the request line names what to answer.
					string[] requestLine = head.Split(new[] { "\r\n" }, StringSplitOptions.None)[0].Split(' ');
					string target = requestLine.Length > 1 ? requestLine[1] : "/";
					bool image = IsImagePath(target);
					byte[] body = image ? BlankPng : Encoding.UTF8.GetBytes(PageBody);
					string header = "HTTP/1.1 200 OK\r\n" +
									"Content-Type: " + (image ? "image/png" : "text/html; charset=utf-8") + "\r\n" +
									"Content-Length: " + body.Length + "\r\n" +
									"Connection: close\r\n\r\n";
					byte[] headerBytes = Encoding.ASCII.GetBytes(header);
					await stream.WriteAsync(headerBytes, 0, headerBytes.Length).ConfigureAwait(false);
					await stream.WriteAsync(body, 0, body.Length).ConfigureAwait(false);
					await stream.FlushAsync().ConfigureAwait(false);
				}
				catch (Exception)
				{
					// A client that went away: nothing to answer.
				}
			}
		}

		private static async Task<string> ReadHead(NetworkStream stream)
		{
			var buffer = new List<byte>();
			var one = new byte[1];
			while (buffer.Count < 65536)
			{
				int read = await stream.ReadAsync(one, 0, 1).ConfigureAwait(false);
				if (read <= 0)
				{
					return null;
				}
				buffer.Add(one[0]);
				int n = buffer.Count;
				if (n >= 4 && buffer[n - 4] == '\r' && buffer[n - 3] == '\n' && buffer[n - 2] == '\r' && buffer[n - 1] == '\n')
				{
					return Encoding.ASCII.GetString(buffer.ToArray(), 0, n - 4);
				}
			}
			return null;
		}

		private static bool IsImagePath(string target)
		{
			string path = target;
			int q = path.IndexOf('?');
			if (q >= 0) path = path.Substring(0, q);
			path = path.ToLowerInvariant();
			return path.EndsWith(".png") || path.EndsWith(".jpg") || path.EndsWith(".jpeg") || path.EndsWith(".gif") || path.Contains("picture");
		}

		private static byte[] MakeBlankPng()
		{
			var png = new MemoryStream();
			png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
			// IHDR: 1x1, 8 bits, colour type 6 (RGBA), deflate, no filter, no interlace.
			WriteChunk(png, "IHDR", new byte[] { 0, 0, 0, 1, 0, 0, 0, 1, 8, 6, 0, 0, 0 });
			var raw = new MemoryStream();
			using (var z = new ZLibStream(raw, CompressionLevel.Optimal, true))
			{
				z.Write(new byte[] { 0, 0, 0, 0, 0 }, 0, 5); // filter byte + one transparent pixel
			}
			WriteChunk(png, "IDAT", raw.ToArray());
			WriteChunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		private static void WriteChunk(Stream png, string type, byte[] data)
		{
			byte[] typeBytes = Encoding.ASCII.GetBytes(type);
			WriteBigEndian(png, (uint)data.Length);
			png.Write(typeBytes, 0, 4);
			png.Write(data, 0, data.Length);
			var crcInput = new byte[4 + data.Length];
			Array.Copy(typeBytes, crcInput, 4);
			Array.Copy(data, 0, crcInput, 4, data.Length);
			WriteBigEndian(png, Crc32(crcInput));
		}

		private static void WriteBigEndian(Stream s, uint value)
		{
			s.WriteByte((byte)(value >> 24));
			s.WriteByte((byte)(value >> 16));
			s.WriteByte((byte)(value >> 8));
			s.WriteByte((byte)value);
		}

		private static uint Crc32(byte[] data)
		{
			uint crc = 0xFFFFFFFF;
			foreach (byte b in data)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++)
				{
					crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
				}
			}
			return ~crc;
		}
	}
}
