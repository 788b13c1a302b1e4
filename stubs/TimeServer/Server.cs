// Replacement for the game's time server: answers any GET with the current Unix time in seconds
// (invariant culture, 3 decimals) as plain text.
using System;
using System.Globalization;
using System.Net;
using System.Text;
using System.Threading;

namespace TimeServer
{
	public sealed class Server : IDisposable
	{
		readonly HttpListener listener = new HttpListener();
		volatile bool stopped;

		/// <summary>
		/// Starts listening on prefix (e.g. "http://127.0.0.1:8642/") and serves until Dispose.
		/// </summary>
		public static Server Start(string prefix) {
			Server server = new Server();
			server.listener.Prefixes.Add(prefix);
			server.listener.Start();
			new Thread(server.serve) { IsBackground = true }.Start();
			return server;
		}

		void serve() {
			while (true) {
				HttpListenerContext context;
				try {
					context = listener.GetContext();
				} catch (Exception) when (stopped) {
					return;
				}
				HttpListenerResponse response = context.Response;
				if (context.Request.HttpMethod != "GET") {
					response.StatusCode = 405;
				} else {
					double now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() / 1000.0;
					byte[] body = Encoding.ASCII.GetBytes(now.ToString("F3", CultureInfo.InvariantCulture));
					response.ContentType = "text/plain";
					response.ContentLength64 = body.Length;
					response.OutputStream.Write(body, 0, body.Length);
				}
				response.Close();
			}
		}

		public void Dispose() {
			stopped = true;
			listener.Close();
		}
	}
}
