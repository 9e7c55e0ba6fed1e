// Stand-in for Unity's UnityEngine.WWW: a real HTTP GET (to RedirectTo when set), done from the next frame on.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction
	{
		private static readonly object ClientLock = new object();
		private static HttpClient _directClient;
		private static HttpClient _client;

		private readonly Task _task;
		private readonly int _startFrame;
		private volatile bool _done;
		private byte[] _bytes = new byte[0];
		private string _error;

		/// <summary>Stand-in extra (host setting): a base address every request goes to, keeping path and query.</summary>
		public static string RedirectTo { get; set; }

		/// <summary>How long (real ms) a check of a pending request waits for it.</summary>
		private const int WaitMilliseconds = 5000;

		public WWW(string url)
		{
			_startFrame = Time.frameCount;
			Host.Record("WWW GET " + url);
			if (StandInNetwork.Offline)
			{
				Finish(null, StandInNetwork.OfflineError);
				return;
			}
			Uri target;
			if (!TryResolve(url, out target))
			{
				Finish(null, "<url> malformed");
				return;
			}
			bool direct = RedirectTo != null || target.IsLoopback;
			_task = Task.Run(() => Get(target, direct));
		}

		public bool isDone
		{
			get
			{
				WaitInLaterFrame();
				return _done;
			}
		}

		/// <summary>Null while pending and on success; the failure otherwise (e.g. "404 Not Found").</summary>
		public string error
		{
			get { return _done ? _error : null; }
		}

		public byte[] bytes
		{
			get { return _done ? _bytes : new byte[0]; }
		}

		/// <summary>A new texture from the downloaded image each time it is read (like Unity).</summary>
		public Texture2D texture
		{
			get
			{
				var result = new Texture2D(2, 2);
				byte[] data = bytes;
				if (data.Length > 0)
				{
					result.LoadImage(data);
				}
				return result;
			}
		}

		public override bool keepWaiting
		{
			get { return !isDone; }
		}

		private void WaitInLaterFrame()
		{
			if (_done || _task == null || Time.frameCount <= _startFrame)
			{
				return;
			}
			try
			{
				_task.Wait(WaitMilliseconds);
			}
			catch (AggregateException)
			{
				// Get turns its own failures into error.
			}
		}

		private static bool TryResolve(string url, out Uri target)
		{
			if (!Uri.TryCreate(url, UriKind.Absolute, out target) || (target.Scheme != "http" && target.Scheme != "https"))
			{
				target = null;
				return false;
			}
			if (RedirectTo != null)
			{
				return Uri.TryCreate(RedirectTo.TrimEnd('/') + target.PathAndQuery, UriKind.Absolute, out target);
			}
			return true;
		}

		private async Task Get(Uri target, bool direct)
		{
			try
			{
				using (HttpResponseMessage response = await Client(direct).GetAsync(target).ConfigureAwait(false))
				{
					byte[] body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					string failure = response.IsSuccessStatusCode ? null : ((int)response.StatusCode) + " " + response.ReasonPhrase;
					Finish(body, failure);
				}
			}
			catch (OperationCanceledException)
			{
				Finish(null, "Timeout was reached");
			}
			catch (HttpRequestException e)
			{
				Finish(null, e.Message);
			}
		}

		private void Finish(byte[] body, string failure)
		{
			_bytes = body ?? new byte[0];
			_error = failure;
			_done = true;
		}

		private static HttpClient Client(bool direct)
		{
			lock (ClientLock)
			{
				if (direct)
				{
					if (_directClient == null)
					{
						_directClient = new HttpClient(new HttpClientHandler { UseProxy = false }) { Timeout = TimeSpan.FromSeconds(20) };
					}
					return _directClient;
				}
				if (_client == null)
				{
					_client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
				}
				return _client;
			}
		}
	}
}
