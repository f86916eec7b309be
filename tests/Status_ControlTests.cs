/*
 * xUnit tests that host a Status_Control in a shown form on the test thread, with a
 * WindowsFormsSynchronizationContext installed, against a LectureServer on a loopback port that
 * accepts alice:secret and lists two lectures. The tests advance by pumping the message queue with
 * Pump, and a WinForms timer answers modal dialogs the control opens from inside their own loops.
 * Parallel runs are off because every test walks Application.OpenForms.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Client;
using Stubs;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives Status_Control in a window, as Program does, against the lecture server stand-in.
public class Status_ControlTests
{
	/// <summary>
	/// Port 0 lets the system choose a free port; the tests read it back through server.Port.
	/// </summary>
	private LectureServer server = new LectureServer(0, "alice:secret", "Networks|Operating Systems");
	private Form window;
	private Status_Control status;
	private bool disconnected;
	private System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();

	// Builds the window on the test's own thread, runs the test, then closes everything.
	private void Run(Action test)
	{
		// Installed before the control is built, so anything that captures
		// SynchronizationContext.Current posts to this thread's message queue.
		SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
		server.Start();
		window = new Form();
		status = new Status_Control();
		status.OnDisconnect += delegate { disconnected = true; };
		window.Controls.Add(status);
		window.Show();
		try
		{
			test();
		}
		finally
		{
			timer.Dispose();
			// ToArray copies the collection first, because disposing a form removes it from
			// OpenForms during the loop.
			foreach (Form form in Application.OpenForms.Cast<Form>().ToArray()) form.Dispose();
			server.Stop();
		}
	}

	// Pumps the message queue until the condition holds or five seconds pass.
	private static bool Pump(Func<bool> condition)
	{
		// It checks every 10 ms, and the false it returns after five seconds lets the assertion
		// fail instead of hanging.
		for (DateTime end = DateTime.Now.AddSeconds(5); DateTime.Now < end; Thread.Sleep(10))
		{
			Application.DoEvents();
			if (condition()) return true;
		}
		return false;
	}

	// Answers the next modal form other than the window with the given action.
	private void Answer(Action<Form> action)
	{
		timer.Interval = 50;
		// Ticks are delivered by the modal dialog's own message loop while ShowDialog blocks the
		// test; disposing the timer before the action makes it run only once.
		timer.Tick += delegate
		{
			foreach (Form form in Application.OpenForms)
			{
				if (form != window && form.Modal) { timer.Dispose(); action(form); return; }
			}
		};
		timer.Start();
	}

	private void LogIn(string password)
	{
		status.Connect("127.0.0.1", server.Port, "alice", password);
	}

	private string Text(string name)
	{
		return status.Controls[name].Text;
	}

	[Fact]
	public void AcceptedLoginShowsConnectedAndAddress()
	{
		Run(delegate
		{
			LogIn("secret");
			Assert.True(Pump(() => Text("StatusLabel") == "Connected"));
			Assert.Equal("127.0.0.1", Text("ServerNameLabel"));
			Assert.False(disconnected);
		});
	}

	[Fact]
	public void WrongPasswordWarnsAndDisconnects()
	{
		Run(delegate
		{
			string warning = null;
			Answer(delegate(Form box) { warning = box.Text; box.Close(); });
			LogIn("wrong");
			Assert.True(Pump(() => warning != null && disconnected));
			Assert.Equal("Denied Access", warning);
			Assert.NotEqual("Connected", Text("StatusLabel"));
		});
	}

	[Fact]
	public void ServerGoingAwayDisconnects()
	{
		Run(delegate
		{
			LogIn("secret");
			Assert.True(Pump(() => Text("StatusLabel") == "Connected"));
			// Stopping shuts down the accepted socket, so the client's read loop ends and a
			// disconnect follows.
			server.Stop();
			Assert.True(Pump(() => disconnected));
		});
	}

	[Fact]
	public void UnreachableServerDisconnects()
	{
		Run(delegate
		{
			// Stopped before connecting, so the connection is refused and the label is expected to
			// stay at Connecting.
			server.Stop();
			LogIn("secret");
			Assert.True(Pump(() => disconnected));
			Assert.Equal("Connecting", Text("StatusLabel"));
		});
	}

	[Fact]
	public void IncomingDataLightsTheReceiveLight()
	{
		Run(delegate
		{
			Control light = status.Controls["send_Recieve_Control1"].Controls["RecieveLight"];
			Color dark = light.BackColor;
			LogIn("secret");
			// The colour must first change and then return, which the control's 200 ms timer does.
			Assert.True(Pump(() => light.BackColor != dark));
			Assert.True(Pump(() => light.BackColor == dark));
		});
	}

	[Fact]
	public void LecturesOpensTheChosenLectureWindow()
	{
		Run(delegate
		{
			LogIn("secret");
			Assert.True(Pump(() => Text("StatusLabel") == "Connected"));
			string[] listed = null;
			// Armed before the click, because the click does not return until the dialog closes.
			Answer(delegate(Form dialog)
			{
				ListBox list = (ListBox)dialog.Controls["LectureList"];
				// Waits inside the dialog's loop for the reply to fill the list, then picks index
				// 1, Operating Systems.
				Pump(() => list.Items.Count > 0);
				listed = list.Items.Cast<string>().ToArray();
				list.SelectedIndex = 1;
				((Button)dialog.AcceptButton).PerformClick();
			});
			((Button)status.Controls["Lectures_Button"]).PerformClick();
			// These run only after the dialog has closed and the click has returned.
			Assert.Equal(new[] { "Networks", "Operating Systems" }, listed);
			Assert.Contains(Application.OpenForms.Cast<Form>(), form => form is ClientWindow && form.Text == "Operating Systems");
		});
	}

	[Fact]
	public void CancelledLectureDialogOpensNoWindow()
	{
		Run(delegate
		{
			LogIn("secret");
			Assert.True(Pump(() => Text("StatusLabel") == "Connected"));
			Answer(delegate(Form dialog) { ((Button)dialog.CancelButton).PerformClick(); });
			((Button)status.Controls["Lectures_Button"]).PerformClick();
			Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), form => form is ClientWindow);
		});
	}
}
