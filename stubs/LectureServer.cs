// Stand-in for the lecture server, which this project does not hold: a small loopback
// server speaking the client's line protocol (LOGIN, LECTURES), for trying and testing the client.
// Usage: LectureServer port user:password[,user:password...] "lecture|lecture|..."
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Stubs
{
	public class LectureServer
	{
		private readonly TcpListener listener;
		private readonly Dictionary<string, string> users = new Dictionary<string, string>();
		private readonly string lectures;
		private readonly List<TcpClient> clients = new List<TcpClient>();

		public LectureServer(int port, string accepted, string lectures)
		{
			foreach (string pair in accepted.Split(','))
			{
				int colon = pair.IndexOf(':');
				users[pair.Substring(0, colon)] = pair.Substring(colon + 1);
			}
			this.lectures = lectures;
			listener = new TcpListener(IPAddress.Loopback, port);
		}

		public int Port
		{
			get { return ((IPEndPoint)listener.LocalEndpoint).Port; }
		}

		public void Start()
		{
			listener.Start();
			new Thread(Accept) { IsBackground = true }.Start();
		}

		public void Stop()
		{
			listener.Stop();
			lock (clients)
			{
				foreach (TcpClient client in clients) client.Client.Shutdown(SocketShutdown.Both);
				clients.Clear();
			}
		}

		private void Accept()
		{
			try
			{
				while (true)
				{
					TcpClient client = listener.AcceptTcpClient();
					lock (clients) clients.Add(client);
					new Thread(() => Serve(client)) { IsBackground = true }.Start();
				}
			}
			catch (SocketException)
			{
				//the listener was stopped
			}
		}

		private void Serve(TcpClient client)
		{
			try
			{
				StreamReader reader = new StreamReader(client.GetStream(), Encoding.UTF8);
				StreamWriter writer = new StreamWriter(client.GetStream(), new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" };
				string line;
				while ((line = reader.ReadLine()) != null)
				{
					string[] words = line.Split(' ');
					if (words[0] == "LOGIN")
					{
						string password;
						bool accepted = words.Length == 3 && users.TryGetValue(words[1], out password) && password == words[2];
						writer.WriteLine(accepted ? "PASSWORD OK" : "PASSWORD DENIED");
						if (!accepted) break;
					}
					else if (words[0] == "LECTURES")
					{
						writer.WriteLine("LECTURES " + lectures);
					}
				}
			}
			catch (IOException)
			{
				//the client went away
			}
			finally
			{
				lock (clients) clients.Remove(client);
				client.Close();
			}
		}

		public static void Main(string[] args)
		{
			LectureServer server = new LectureServer(int.Parse(args[0]), args[1], args.Length > 2 ? args[2] : "");
			server.Start();
			Console.WriteLine("Lecture server stand-in on 127.0.0.1:" + server.Port);
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
