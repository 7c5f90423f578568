// Starts the server stand-in (Server.cs) on its default ports and takes switches from standard input.
using System;
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			Server s = new Server();
			s.Start(18080, 18081, 18082, 18083, 18084);
			Console.WriteLine("GameServer on 127.0.0.1: http " + s.HttpPort + " (POST /msg), cdn " + s.CdnUrl + ", reserve http " + s.ReservePort + ", team " + s.TeamPort + ", room " + s.RoomPort);
			Console.WriteLine("commands: maintenance on|off, whitelist <account>, login down|up, account <account> <password>, quit");
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
				if (w.Length == 0) continue;
				lock (s.Sync)
				{
					if (w[0] == "quit") break;
					else if (w[0] == "maintenance" && w.Length > 1) s.Maintenance = w[1] == "on";
					else if (w[0] == "whitelist" && w.Length > 1) s.WhiteList.Add(w[1]);
					else if (w[0] == "login" && w.Length > 1) s.LoginDown = w[1] == "down";
					else if (w[0] == "account" && w.Length > 2) s.AddAccount(w[1], w[2]);
					else { Console.WriteLine("unknown command: " + line); continue; }
				}
				Console.WriteLine("ok");
			}
			if (line == null) Thread.Sleep(Timeout.Infinite);	// no console: run until killed
			s.Stop();
		}
	}
}
