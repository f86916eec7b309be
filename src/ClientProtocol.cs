/*
 * Runs a line-based text protocol over one TCP connection on a background thread and hands each
 * received line back through the context captured at construction. Connect starts that thread,
 * which connects, posts OnConnect, sends LOGIN and then posts every line to Dispatch; Dispatch
 * raises an event chosen by the line's first word. RequestLectureList writes through the writer
 * that thread creates, so it must wait for OnConnect.
 */
using System;
using System.Collections;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Kudzu_Globals;

namespace Client
{
	/// <summary>
	/// Line protocol to the lecture server over TCP. Events are raised on the thread that made it.
	/// </summary>
	public class ClientProtocol
	{
		public event ProtocolConnect OnConnect;
		public event ProtocolRecieve OnRecieve;
		public event ProtocolDisconnect OnDisconnect;
		public event PasswordReplyEvent OnPasswordReply;
		public event MessageRecievedEvent OnRecieveMessage;
		public event RecieveLectureList OnRecieveLectureList;

		private string address;
		private int port;
		private SynchronizationContext context;
		private StreamWriter writer;

		public ClientProtocol(string address, int port)
		{
			this.address = address;
			this.port = port;
			// With no current context, the plain SynchronizationContext posts to the thread pool,
			// so handlers then run on pool threads.
			context = SynchronizationContext.Current ?? new SynchronizationContext();
		}

		//
		//Opens the connection in the background and logs in
		//
		public void Connect(string user, string pass)
		{
			Thread reader = new Thread(delegate() { Run(user, pass); });
			reader.IsBackground = true;
			reader.Start();
		}

		//
		//Asks the server for its lectures
		//
		public void RequestLectureList()
		{
			writer.WriteLine("LECTURES");
		}

		private void Run(string user, string pass)
		{
			try
			{
				using (TcpClient tcp = new TcpClient(address, port))
				{
					StreamReader input = new StreamReader(tcp.GetStream(), Encoding.UTF8);
					// No byte order mark is written, so the server's first line starts with LOGIN
					// itself.
					writer = new StreamWriter(tcp.GetStream(), new UTF8Encoding(false));
					// AutoFlush sends each command at once instead of leaving it in the buffer.
					writer.AutoFlush = true;
					writer.NewLine = "\n";
					context.Post(delegate { if (OnConnect != null) OnConnect(new ProtocolArgs()); }, null);
					// Space separated, e.g. LOGIN alice secret, so a space inside either value
					// adds extra words.
					writer.WriteLine("LOGIN " + user + " " + pass);
					string line;
					while ((line = input.ReadLine()) != null)
					{
						context.Post(new SendOrPostCallback(Dispatch), line);
					}
				}
			}
			catch (Exception)
			{
				//refused or broken: reported as a disconnect below
			}
			// Reached after a clean close by the server or after any caught exception, so a
			// refused connection and a broken one both end in OnDisconnect.
			context.Post(delegate { if (OnDisconnect != null) OnDisconnect(new ProtocolArgs()); }, null);
		}

		private void Dispatch(object state)
		{
			string line = (string)state;
			if (OnRecieve != null) OnRecieve(new ProtocolArgs());
			// Splits at the first space only: LECTURES Networks|Operating Systems gives two items,
			// a bare LECTURES gives an empty list, PASSWORD is accepted only when the rest is
			// exactly OK, and unknown words raise only OnRecieve.
			int space = line.IndexOf(' ');
			string word = space < 0 ? line : line.Substring(0, space);
			string rest = space < 0 ? "" : line.Substring(space + 1);
			if (word == "PASSWORD" && OnPasswordReply != null)
				OnPasswordReply(rest == "OK");
			else if (word == "LECTURES" && OnRecieveLectureList != null)
				OnRecieveLectureList(new ArrayList(rest.Split(new char[] {'|'}, StringSplitOptions.RemoveEmptyEntries)));
			else if (word == "MESSAGE" && OnRecieveMessage != null)
				OnRecieveMessage(rest);
		}
	}
}
