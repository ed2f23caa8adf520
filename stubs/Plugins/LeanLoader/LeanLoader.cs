// Stand-in for LeanLoader: real HTTP GET and POST through System.Net.Http, answered on the frame after the request.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

public static class LeanLoader
{
	/// <summary>
	/// Like a hosts file: a host name in the code's URLs mapped to "address[:port]", requested as http there with
	/// the path kept. Filled from GAME_HOSTS ("scores.example=127.0.0.1:8765,other=127.0.0.1:9000").
	/// </summary>
	public static readonly Dictionary<string, string> hosts = ParseHosts(Environment.GetEnvironmentVariable("GAME_HOSTS"));

	// How long the frame loop waits at most for an answer before reporting a timeout.
	static readonly TimeSpan timeout = TimeSpan.FromSeconds(10);

	static readonly HttpClient client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };
	static List<Request> fresh = new List<Request>();
	static List<Request> waiting = new List<Request>();

	static LeanLoader()
	{
		Host.onUpdate += Tick;
		Host.onReset += () =>
		{
			foreach (Request r in fresh) r.Dispose();
			foreach (Request r in waiting) r.Dispose();
			fresh.Clear();
			waiting.Clear();
		};
	}

	public static LeanLoading load(string url, LLOptions options)
	{
		Request r = new Request(url, options);
		fresh.Add(r);
		return new LeanLoading { www = r };
	}

	// A request issued during frame N is answered in frame N+1, blocking the frame loop until it is done,
	// so the host's clock never runs ahead of the network and runs repeat.
	static void Tick()
	{
		List<Request> due = waiting;
		waiting = fresh;
		fresh = new List<Request>();
		foreach (Request r in due) r.Finish();
	}

	static Dictionary<string, string> ParseHosts(string setting)
	{
		Dictionary<string, string> map = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		foreach (string entry in (setting ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
		{
			string[] kv = entry.Split('=', 2);
			if (kv.Length == 2) map[kv[0].Trim()] = kv[1].Trim();
		}
		return map;
	}

	static Uri Map(string url)
	{
		Uri uri = new Uri(url);
		if (!hosts.TryGetValue(uri.Host, out string to)) return uri;
		string[] hp = to.Split(':');
		return new UriBuilder(uri) { Scheme = "http", Host = hp[0], Port = hp.Length > 1 ? int.Parse(hp[1]) : 80 }.Uri;
	}

	sealed class Request : IDisposable
	{
		readonly string url;
		readonly LLOptions options;
		readonly CancellationTokenSource cancel = new CancellationTokenSource();
		readonly Task<byte[]> task;
		bool disposed;

		public Request(string url, LLOptions options)
		{
			this.url = url;
			this.options = options;
			if (Application.internetReachability != NetworkReachability.NotReachable)
			{
				task = Fetch(Map(url), options.postParams, cancel.Token);
			}
		}

		static async Task<byte[]> Fetch(Uri uri, Dictionary<string, object> postParams, CancellationToken token)
		{
			HttpResponseMessage response;
			if (postParams != null)
			{
				List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
				foreach (KeyValuePair<string, object> p in postParams) fields.Add(new KeyValuePair<string, string>(p.Key, Convert.ToString(p.Value, System.Globalization.CultureInfo.InvariantCulture)));
				response = await client.PostAsync(uri, new FormUrlEncodedContent(fields), token).ConfigureAwait(false);
			}
			else
			{
				response = await client.GetAsync(uri, token).ConfigureAwait(false);
			}
			using (response)
			{
				if (!response.IsSuccessStatusCode) throw new HttpRequestException((int)response.StatusCode + " " + response.ReasonPhrase);
				return await response.Content.ReadAsByteArrayAsync(token).ConfigureAwait(false);
			}
		}

		/// <summary>Drops the request: no callback will come.</summary>
		public void Dispose()
		{
			disposed = true;
			cancel.Cancel();
		}

		public void Finish()
		{
			if (disposed) return;
			disposed = true;
			string error = null;
			if (task == null)
			{
				error = "no internet connection";
			}
			else
			{
				try { task.Wait(timeout); } catch (AggregateException) { }
				if (!task.IsCompleted)
				{
					cancel.Cancel();
					error = "timeout";
				}
				else if (task.IsFaulted)
				{
					error = task.Exception.GetBaseException().Message;
				}
			}
			if (error != null)
			{
				Debug.Log("[LeanLoader] " + url + " error: " + error);
				if (options.onError != null) options.onError(error);
				return;
			}
			byte[] bytes = task.Result;
			Debug.Log("[LeanLoader] " + url + " loaded");
			if (options.onLoadText != null)
			{
				// The reader drops a byte order mark, as the text of a downloaded file comes without one.
				using (StreamReader reader = new StreamReader(new MemoryStream(bytes)))
				{
					options.onLoadText(reader.ReadToEnd());
				}
			}
			if (options.onLoadImage != null)
			{
				Texture2D tex = new Texture2D(2, 2);
				tex.LoadImage(bytes);
				options.onLoadImage(tex);
			}
		}
	}
}

/// <summary>What load hands back: the request in flight, which the caller may dispose to drop the answer.</summary>
public class LeanLoading
{
	public IDisposable www;
}

public class LLOptions
{
	internal Action<string> onLoadText;
	internal Action<Texture2D> onLoadImage;
	internal Action<string> onError;
	internal Dictionary<string, object> postParams;

	public LLOptions setOnLoad(Action<string> onLoad)
	{
		onLoadText = onLoad;
		return this;
	}

	public LLOptions setOnLoad(Action<Texture2D> onLoad)
	{
		onLoadImage = onLoad;
		return this;
	}

	public LLOptions setOnError(Action<string> onError)
	{
		this.onError = onError;
		return this;
	}

	/// <summary>Form fields: with them the request is a POST.</summary>
	public LLOptions setPostParams(Dictionary<string, object> postParams)
	{
		this.postParams = postParams;
		return this;
	}

	// No cache is kept, so every load goes to the network: what each of the game's loads asks for.
	public LLOptions setUseCache(bool useCache)
	{
		return this;
	}

	public LLOptions setUseCacheAsBackup(bool useCacheAsBackup)
	{
		return this;
	}
}
