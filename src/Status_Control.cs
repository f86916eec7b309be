/*
 * Status panel that opens a connection through ClientProtocol, shows each stage of it in
 * StatusLabel and lets the user pick a lecture to open in a ClientWindow. Connect stores the
 * settings, wires the protocol's events to the Service handlers and then starts the connection.
 * ServiceConnect and ServicePasswordReply then move the label from Authorizing to Connected. The
 * same client object is passed on to the lecture dialog and the client window, so all of them
 * share one connection.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Kudzu_Globals;

namespace Client
{
	/// <summary>
	/// Summary description for Status_Control.
	/// </summary>
	public class Status_Control : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Button Classes_Button;
		private System.Windows.Forms.Button Lectures_Button;
		private System.Windows.Forms.Label StatusLabel;
		private ClientProtocol client;
		private Client.Send_Recieve_Control send_Recieve_Control1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label MessageNumLabel;
		private System.Windows.Forms.Label CourseNumLabel;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label ServerNameLabel;
		private System.Windows.Forms.Label label4;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		
		//Connection Information
		private string ServerAddress = "192.168.168.101";
		/// <summary>
		/// These defaults are overwritten by every call to Connect before the protocol object is
		/// built.
		/// </summary>
		private int ServerPort = 699; 
		private string UserName = "";
		private string PassWord = "";  

		private ClientWindow clientWin = null;
		private SelectLectureDialog sld = null;

		public Status_Control()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Attaching a handler here keeps at least one subscriber on OnDisconnect, so raising
			// it at 269 and 294 does not hit a null delegate when no outside code has subscribed.
			this.OnDisconnect+=new DisconnectEvent(Status_Control_OnDisconnect);
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.StatusLabel = new System.Windows.Forms.Label();
			this.Classes_Button = new System.Windows.Forms.Button();
			this.Lectures_Button = new System.Windows.Forms.Button();
			this.send_Recieve_Control1 = new Client.Send_Recieve_Control();
			this.label1 = new System.Windows.Forms.Label();
			this.MessageNumLabel = new System.Windows.Forms.Label();
			this.CourseNumLabel = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.ServerNameLabel = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// StatusLabel
			// 
			this.StatusLabel.Location = new System.Drawing.Point(8, 120);
			this.StatusLabel.Name = "StatusLabel";
			this.StatusLabel.Size = new System.Drawing.Size(88, 16);
			this.StatusLabel.TabIndex = 0;
			this.StatusLabel.Text = "Status Control";
			// 
			// Classes_Button
			// 
			this.Classes_Button.BackColor = System.Drawing.Color.Silver;
			this.Classes_Button.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.Classes_Button.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Classes_Button.Location = new System.Drawing.Point(8, 92);
			this.Classes_Button.Name = "Classes_Button";
			this.Classes_Button.Size = new System.Drawing.Size(56, 20);
			this.Classes_Button.TabIndex = 13;
			this.Classes_Button.Text = "Classes";
			this.Classes_Button.Click += new System.EventHandler(this.Classes_Button_Click);
			// 
			// Lectures_Button
			// 
			this.Lectures_Button.BackColor = System.Drawing.Color.Silver;
			this.Lectures_Button.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.Lectures_Button.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Lectures_Button.Location = new System.Drawing.Point(76, 92);
			this.Lectures_Button.Name = "Lectures_Button";
			this.Lectures_Button.Size = new System.Drawing.Size(56, 20);
			this.Lectures_Button.TabIndex = 14;
			this.Lectures_Button.Text = "Lectures";
			this.Lectures_Button.Click += new System.EventHandler(this.Lectures_Button_Click);
			// 
			// send_Recieve_Control1
			// 
			this.send_Recieve_Control1.BackColor = System.Drawing.Color.Silver;
			this.send_Recieve_Control1.Location = new System.Drawing.Point(100, 120);
			this.send_Recieve_Control1.Name = "send_Recieve_Control1";
			this.send_Recieve_Control1.Size = new System.Drawing.Size(35, 15);
			this.send_Recieve_Control1.TabIndex = 15;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(12, 48);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(64, 16);
			this.label1.TabIndex = 16;
			this.label1.Text = "Messages:";
			// 
			// MessageNumLabel
			// 
			this.MessageNumLabel.Location = new System.Drawing.Point(76, 48);
			this.MessageNumLabel.Name = "MessageNumLabel";
			this.MessageNumLabel.Size = new System.Drawing.Size(48, 16);
			this.MessageNumLabel.TabIndex = 17;
			this.MessageNumLabel.Text = "0";
			// 
			// CourseNumLabel
			// 
			this.CourseNumLabel.Location = new System.Drawing.Point(76, 68);
			this.CourseNumLabel.Name = "CourseNumLabel";
			this.CourseNumLabel.Size = new System.Drawing.Size(48, 16);
			this.CourseNumLabel.TabIndex = 19;
			this.CourseNumLabel.Text = "0";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(12, 68);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(64, 16);
			this.label3.TabIndex = 18;
			this.label3.Text = "Courses:";
			// 
			// ServerNameLabel
			// 
			this.ServerNameLabel.Location = new System.Drawing.Point(20, 20);
			this.ServerNameLabel.Name = "ServerNameLabel";
			this.ServerNameLabel.Size = new System.Drawing.Size(104, 16);
			this.ServerNameLabel.TabIndex = 21;
			this.ServerNameLabel.Text = "Not Connected";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(12, 4);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(48, 16);
			this.label4.TabIndex = 20;
			this.label4.Text = "Server:";
			// 
			// Status_Control
			// 
			this.BackColor = System.Drawing.Color.Silver;
			this.Controls.Add(this.ServerNameLabel);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.CourseNumLabel);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.MessageNumLabel);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.send_Recieve_Control1);
			this.Controls.Add(this.Lectures_Button);
			this.Controls.Add(this.Classes_Button);
			this.Controls.Add(this.StatusLabel);
			this.Name = "Status_Control";
			this.Size = new System.Drawing.Size(136, 140);
			this.Load += new System.EventHandler(this.Status_Control_Load);
			this.ResumeLayout(false);

		}
		#endregion
		//
		//Connects to the server
		//
		public void Connect(string address, int port, string user, string pass)
		{
			StatusLabel.Text = "Initializing";
			ServerAddress = address;
			ServerPort = port;
			UserName = user;
			PassWord = pass;
			// A new ClientProtocol is built on every call, and the handlers below are attached
			// before Connect so events raised while connecting are caught.
			client = new ClientProtocol(ServerAddress, ServerPort);
			client.OnConnect += new ProtocolConnect(this.ServiceConnect);
			client.OnRecieve += new ProtocolRecieve(this.ServiceRecieve);
			client.OnPasswordReply += new PasswordReplyEvent(this.ServicePasswordReply);
			client.OnRecieveMessage += new MessageRecievedEvent(this.ServiceRecieveMessage);
			client.OnDisconnect+=new ProtocolDisconnect(this.client_OnDisconnect);
			StatusLabel.Text = "Connecting";
			client.Connect(UserName, PassWord);

		}

		//
		//Connection has been opened
		//
		private void ServiceConnect(ProtocolArgs a)
		{
			StatusLabel.Text = "Authorizing";
			// Shows the address stored by Connect, not one read back from the protocol arguments.
			ServerNameLabel.Text = this.ServerAddress;
		}

		//
		//Incoming Data from the server
		//
		private void ServiceRecieve(ProtocolArgs a)
		{
			send_Recieve_Control1.OnRecieve();
		}

		private void Classes_Button_Click(object sender, System.EventArgs e)
		{

		}

		//
		//Opens the select lecture dialog
		//
		private void Lectures_Button_Click(object sender, System.EventArgs e)
		{
			// sld stays non-null while the modal dialog is open and is cleared at 255, so clicks
			// made during that time do nothing.
			if (sld!=null) return;
			sld = new SelectLectureDialog();
			sld.LoadList(client);
			if (sld.ShowDialog()==DialogResult.OK)
			{
				//Opens the Client Window for the selected lecture.
				if (clientWin==null||clientWin.IsDisposed)
				{
					// A closed ClientWindow is disposed, so one is only rebuilt when none exists
					// or the last one was closed; otherwise the open window is reused and
					// retitled.
					clientWin = new ClientWindow(client);
				}
				clientWin.Text=sld.SelectedLecture;
				clientWin.Show();

			}
			sld = null;
		}

		//
		//Login result from server
		//
		private void ServicePasswordReply(bool accepted)
		{
			if (accepted)
			{
				StatusLabel.Text = "Connected";
			}
			else
			{
				// Subscribers are told of the disconnect before the blocking message box, owned by
				// the parent form, is shown.
				OnDisconnect();
				MessageBox.Show(this.ParentForm, "Invalid Password or User Name","Denied Access", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		//
		//New message from server.
		//
		private void ServiceRecieveMessage(string message)
		{
			
		}

		private void Status_Control_Load(object sender, System.EventArgs e)
		{
		
		}

		public event DisconnectEvent OnDisconnect;
		private void Status_Control_OnDisconnect()
		{
		}

		private void client_OnDisconnect(ProtocolArgs a)
		{
			// Forwards the protocol's disconnect to this control's own OnDisconnect subscribers
			// and drops the protocol arguments.
			this.OnDisconnect();
		}

	}

	public delegate void LogIn_LogOutEvent(LogIn_LogOutEvent_Type t, string user);
	public enum LogIn_LogOutEvent_Type {AddUser, RemoveUser, ClearList, UpdateList, DeniedAccess};

	public delegate void PasswordReplyEvent(bool accepted);
	public delegate void MessageRecievedEvent(string message);
	
	public delegate void ConnectEvent(ConnectEventArgs a);
	/// <summary>
	/// Groups the same four connection values that Connect takes.
	/// </summary>
	public struct ConnectEventArgs 
	{
		public string Address;
		public string UserName;
		public string Password;
		public int port;
	}

	public delegate void DisconnectEvent();

	public delegate void RecieveLectureList(ArrayList al);
}
