// Stand-in for the Unity player program: runs the game in real time at about 30 frames a second and reads typed
// commands (show, tap PATH, back, wait SECONDS, pause, resume, quit), one a line, each between two frames.
using System;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using UnityEngine;

namespace Player
{
	static class Program
	{
		static readonly object frame = new object();
		static volatile bool ended;

		static void Main() {
			lock (frame)
				Game.Boot(Environment.GetEnvironmentVariable("GARDEN_DATA"), Environment.GetEnvironmentVariable("GARDEN_TIME_SERVER"), Environment.TickCount);
			new Thread(ReadCommands) { IsBackground = true }.Start();
			Stopwatch watch = Stopwatch.StartNew();
			double last = 0;
			while (!Host.QuitRequested && !ended) {
				Thread.Sleep(33);
				lock (frame) {
					double now = watch.Elapsed.TotalSeconds;
					Host.Step((float)(now - last));
					last = now;
				}
			}
			lock (frame)
				Application.Quit();
		}

		static void ReadCommands() {
			string line;
			while ((line = Console.ReadLine()) != null) {
				string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
				if (words.Length == 0)
					continue;
				Console.WriteLine("> " + line.Trim());
				if (words[0] == "wait") {
					Thread.Sleep(TimeSpan.FromSeconds(double.Parse(words[1], CultureInfo.InvariantCulture)));
					continue;
				}
				lock (frame)
					Run(words[0], words.Length > 1 ? words[1] : null);
			}
			ended = true;
		}

		static void Run(string command, string arg) {
			switch (command) {
			case "show": Console.Write(Game.Show()); break;
			case "tap": Console.WriteLine(Game.Tap(arg) ? "tapped " + arg : "cannot tap " + arg); break;
			case "back": Host.PressBack(); break;
			case "pause": Host.Pause(true); break;
			case "resume": Host.Pause(false); break;
			case "quit": Application.Quit(); ended = true; break;
			default: Console.WriteLine("commands: show, tap PATH, back, wait SECONDS, pause, resume, quit"); break;
			}
		}
	}
}
