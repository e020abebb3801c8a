// Stand-in for Unity's WWW: a real HTTP request, waited on by a coroutine. The setting WWW_SERVER
// (scheme://host:port) replaces the scheme, host and port of every URL, so no run calls the hosts
// the code names; without it a request fails at once.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : YieldInstruction, IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly Task<byte[]> request;
		string failure;

		public WWW(string url) : this(url, null, null) { }

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			string server = Environment.GetEnvironmentVariable("WWW_SERVER");
			if (string.IsNullOrEmpty(server))
			{
				failure = "WWW_SERVER is not set: no server to ask for " + url;
				return;
			}
			Uri target = new Uri(new Uri(server), new Uri(url).PathAndQuery);
			HttpRequestMessage message = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, target);
			if (postData != null)
			{
				message.Content = new ByteArrayContent(postData);
				message.Content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/x-www-form-urlencoded");
			}
			if (headers != null)
			{
				foreach (KeyValuePair<string, string> header in headers)
				{
					if (header.Key != "Content-Type")
					{
						message.Headers.TryAddWithoutValidation(header.Key, header.Value);
					}
				}
			}
			request = Send(message);
		}

		static async Task<byte[]> Send(HttpRequestMessage message)
		{
			using (HttpResponseMessage response = await client.SendAsync(message))
			{
				response.EnsureSuccessStatusCode();
				return await response.Content.ReadAsByteArrayAsync();
			}
		}

		public string url { get; private set; }

		public bool isDone { get { return request == null || request.IsCompleted; } }

		// The frames wait for the answer: a request is over by the frame after it is yielded.
		internal override bool keepWaiting
		{
			get
			{
				if (request != null)
				{
					((IAsyncResult)request).AsyncWaitHandle.WaitOne(client.Timeout);
				}
				return !isDone;
			}
		}

		public string error
		{
			get
			{
				if (failure == null && request != null && request.IsCompleted && !request.IsCompletedSuccessfully)
				{
					failure = request.Exception.GetBaseException().Message;
				}
				return failure;
			}
		}

		public byte[] bytes { get { return error == null && isDone ? request.Result : new byte[0]; } }

		public string text { get { return Encoding.UTF8.GetString(bytes); } }

		public Texture2D texture { get { return new Texture2D { data = bytes }; } }

		public void Dispose() { }
	}

	// A form's fields as a url-encoded body.
	public class WWWForm
	{
		readonly StringBuilder body = new StringBuilder();

		public void AddField(string fieldName, string value)
		{
			body.Append(body.Length == 0 ? "" : "&").Append(Uri.EscapeDataString(fieldName)).Append('=').Append(Uri.EscapeDataString(value));
		}

		public byte[] data { get { return Encoding.UTF8.GetBytes(body.ToString()); } }

		public Dictionary<string, string> headers
		{
			get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
		}
	}
}
