// Stands in for UnityEngine.WWW and WWWForm: real HTTP on a background task.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
	}

	public sealed class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		volatile bool done;
		string body = "", failure;
		// As in Unity, the player loop takes an answer up between frames: a request is never done in the frame that made it.
		readonly long frameMade = Engine.frame;
		// Requests still waiting for their answer: the clock waits for real time to pass while there are any.
		internal static int inFlight;

		public WWW(string url) : this(url, null) { }
		public WWW(string url, WWWForm form)
		{
			if (Engine.Setting("network") == "off") { failure = "Cannot resolve destination host"; done = true; return; }
			System.Threading.Interlocked.Increment(ref inFlight);
			Task.Run(async () =>
			{
				try
				{
					var response = form == null ? await client.GetAsync(url) : await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
					body = await response.Content.ReadAsStringAsync();
					if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
				catch (Exception e) { failure = e.InnerException?.Message ?? e.Message; }
				done = true;
				System.Threading.Interlocked.Decrement(ref inFlight);
			});
		}

		bool over { get { return done && Engine.frame > frameMade; } }
		public bool isDone { get { return over; } }
		public string text { get { return over ? body : ""; } }
		public string error { get { return over ? failure : null; } }
	}
}
