/*
 * An empty 400 by 300 form that only keeps the ClientProtocol it is given; it sends and shows
 * nothing itself.
 */
using System;
using System.Windows.Forms;

namespace Client
{
	/// <summary>
	/// Window of the chosen lecture.
	/// </summary>
	public class ClientWindow : System.Windows.Forms.Form
	{
		private ClientProtocol client;

		public ClientWindow(ClientProtocol client)
		{
			InitializeComponent();
			this.client = client;
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.ClientSize = new System.Drawing.Size(400, 300);
			this.Name = "ClientWindow";
		}
		#endregion
	}
}
