/*
 * A modal picker for lecture names: LoadList subscribes to the protocol's lecture-list event and
 * sends the request, the reply fills the list box, and closing the form unsubscribes. OK and
 * Cancel set the DialogResult, and SelectedLecture reads the chosen item.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace Client
{
	/// <summary>
	/// Lists the server's lectures for the user to pick one.
	/// </summary>
	public class SelectLectureDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListBox LectureList;
		private System.Windows.Forms.Button OK_Button;
		private System.Windows.Forms.Button Cancel_Button;
		private ClientProtocol client;

		public SelectLectureDialog()
		{
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.LectureList = new System.Windows.Forms.ListBox();
			this.OK_Button = new System.Windows.Forms.Button();
			this.Cancel_Button = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// LectureList
			// 
			this.LectureList.Location = new System.Drawing.Point(8, 8);
			this.LectureList.Name = "LectureList";
			this.LectureList.Size = new System.Drawing.Size(200, 160);
			this.LectureList.TabIndex = 0;
			// 
			// OK_Button
			// 
			this.OK_Button.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.OK_Button.Location = new System.Drawing.Point(52, 176);
			this.OK_Button.Name = "OK_Button";
			this.OK_Button.TabIndex = 1;
			this.OK_Button.Text = "OK";
			// 
			// Cancel_Button
			// 
			this.Cancel_Button.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.Cancel_Button.Location = new System.Drawing.Point(132, 176);
			this.Cancel_Button.Name = "Cancel_Button";
			this.Cancel_Button.TabIndex = 2;
			this.Cancel_Button.Text = "Cancel";
			// 
			// SelectLectureDialog
			// 
			this.AcceptButton = this.OK_Button;
			this.CancelButton = this.Cancel_Button;
			this.ClientSize = new System.Drawing.Size(216, 206);
			this.Controls.Add(this.LectureList);
			this.Controls.Add(this.OK_Button);
			this.Controls.Add(this.Cancel_Button);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "SelectLectureDialog";
			this.Text = "Select Lecture";
			this.Closed += new System.EventHandler(this.SelectLectureDialog_Closed);
			this.ResumeLayout(false);

		}
		#endregion

		public string SelectedLecture
		{
			get { return (string)LectureList.SelectedItem; }
		}

		//
		//Asks the server for its lectures; the list fills when they arrive
		//
		public void LoadList(ClientProtocol client)
		{
			this.client = client;
			client.OnRecieveLectureList += new RecieveLectureList(this.client_OnRecieveLectureList);
			client.RequestLectureList();
		}

		private void client_OnRecieveLectureList(ArrayList al)
		{
			// Clearing first makes a repeated reply replace the list rather than append to it.
			LectureList.Items.Clear();
			LectureList.Items.AddRange(al.ToArray());
		}

		private void SelectLectureDialog_Closed(object sender, System.EventArgs e)
		{
			// A new delegate for the same method and object compares equal, so this removes the
			// handler added in LoadList.
			client.OnRecieveLectureList -= new RecieveLectureList(this.client_OnRecieveLectureList);
		}
	}
}
