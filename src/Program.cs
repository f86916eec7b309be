/*
 * Hosts a Status_Control in a plain window sized to it and connects from the command-line
 * arguments when the window loads; a missing or non-numeric argument throws at that point.
 */
using System;
using System.Windows.Forms;

namespace Client
{
	public class Program
	{
		//
		//Usage: Client.exe address port user password
		//
		[STAThread]
		static void Main(string[] args)
		{
			Form window = new Form();
			Status_Control status = new Status_Control();
			window.ClientSize = status.Size;
			window.Text = "Lecture Client";
			window.Controls.Add(status);
			window.Load += delegate { status.Connect(args[0], int.Parse(args[1]), args[2], args[3]); };
			Application.Run(window);
		}
	}
}
