// Stand-in for the game's servers, on 127.0.0.1: the ads server (the time stamp of its data, the
// ad records and the ads' atlas image, from the files beside it) and the push registration server
// (it takes the POST, keeps it and answers 200).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace Servers
{
	public static class Server
	{
		static readonly Dictionary<string, string> files = new Dictionary<string, string>
		{
			{ "getCurrentTimeStamp.php", "timestamp.txt" },
			{ "getAdsData.php", "ads.txt" },
			{ "mergedAd.jpg", "mergedAd.jpg" },
		};

		static HttpListener listener;
		static string address;

		// The registrations POSTed to the push server, as their form bodies.
		public static readonly List<string> registrations = new List<string>();

		// Starts the server once, on a free port; its address.
		public static string Start()
		{
			if (listener != null)
			{
				return address;
			}
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			address = "http://127.0.0.1:" + port + "/";
			listener = new HttpListener();
			listener.Prefixes.Add(address);
			listener.Start();
			Task.Run(Serve);
			return address;
		}

		static async Task Serve()
		{
			while (true)
			{
				HttpListenerContext context = await listener.GetContextAsync();
				string name = Path.GetFileName(context.Request.Url.AbsolutePath);
				string file;
				if (context.Request.HttpMethod == "POST" && name == "getUserInfo.php")
				{
					lock (registrations)
					{
						registrations.Add(new StreamReader(context.Request.InputStream).ReadToEnd());
					}
					Answer(context, 200, System.Text.Encoding.UTF8.GetBytes("OK"));
				}
				else if (files.TryGetValue(name, out file))
				{
					Answer(context, 200, File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Servers", file)));
				}
				else
				{
					Answer(context, 404, new byte[0]);
				}
			}
		}

		static void Answer(HttpListenerContext context, int status, byte[] body)
		{
			context.Response.StatusCode = status;
			context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
		}
	}
}
