// Replacement time server host: runs TimeServer.Server on http://127.0.0.1:8642/ (or the first
// argument) until killed.
using System;
using System.Threading;

namespace TimeServer
{
	static class Program
	{
		static void Main(string[] args) {
			string prefix = args.Length > 0 ? args[0] : "http://127.0.0.1:8642/";
			using (Server.Start(prefix)) {
				Console.WriteLine("Time server listening on " + prefix);
				Thread.Sleep(Timeout.Infinite);
			}
		}
	}
}
