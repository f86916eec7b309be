/*
 * A small indicator whose label turns lime when OnRecieve is called and goes back to dark green on
 * the timer's first tick, 200 ms later.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Client
{
	/// <summary>
	/// Receive light: lights for a moment on each line from the server.
	/// </summary>
	public class Send_Recieve_Control : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label RecieveLight;
		private System.Windows.Forms.Timer LightTimer;
		private System.ComponentModel.IContainer components;

		public Send_Recieve_Control()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.RecieveLight = new System.Windows.Forms.Label();
			this.LightTimer = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// RecieveLight
			// 
			this.RecieveLight.BackColor = System.Drawing.Color.DarkGreen;
			this.RecieveLight.Location = new System.Drawing.Point(20, 3);
			this.RecieveLight.Name = "RecieveLight";
			this.RecieveLight.Size = new System.Drawing.Size(12, 9);
			// 
			// LightTimer
			// 
			this.LightTimer.Interval = 200;
			this.LightTimer.Tick += new System.EventHandler(this.LightTimer_Tick);
			// 
			// Send_Recieve_Control
			// 
			this.Controls.Add(this.RecieveLight);
			this.Name = "Send_Recieve_Control";
			this.Size = new System.Drawing.Size(35, 15);
			this.ResumeLayout(false);

		}
		#endregion

		//
		//Data came in: light up until the timer puts it out
		//
		public void OnRecieve()
		{
			RecieveLight.BackColor = System.Drawing.Color.Lime;
			// Stop then Start restarts the 200 ms countdown, so a steady stream of lines keeps the
			// light on until 200 ms after the last one.
			LightTimer.Stop();
			LightTimer.Start();
		}

		private void LightTimer_Tick(object sender, System.EventArgs e)
		{
			// Stopping here makes the timer fire once per OnRecieve.
			LightTimer.Stop();
			RecieveLight.BackColor = System.Drawing.Color.DarkGreen;
		}
	}
}
