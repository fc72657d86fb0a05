using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using System.Threading;

using Fenvevo.Core.Services.Configuration;

namespace Fenvevo.Core.Services.Splash
{
	/// <summary>
	/// A simple splash screen which fades in and then out
	/// </summary>
	public class Splash : System.Windows.Forms.Form
	{
		
		/// <summary>
		/// Guards the hand-off of splashInstance from the splash thread to the thread that called
		/// ShowSplash.
		/// </summary>
		static readonly object locker = new object();
		private System.Windows.Forms.Label lblStatus;
		private static Splash splashInstance;
		private static Thread splashThread;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Timer timer;
		
		/// <summary>
		/// The timer will trigger events every <code>TIMER_INTERVAL</code> milliseconds
		/// </summary>
		private const int TIMER_INTERVAL = 50;
		private System.Windows.Forms.Label lblVersion1;
		/// <summary>
		/// Holds the current status shown on the splash screen (across threads)
		/// </summary>
		private static string splashStatus;
		
		private static string splashVersion;
		private static string splashAllRightsReserved;
		private Label lblCopyright;
		private Label lblAllRightsReserved;
		private static string splashCopyright;
		private Panel pnlPicture;
		
		/// <summary>
		/// Gets a reference to the single Splash instance of the application
		/// </summary>
		public static Splash Instance {
			get {
				return splashInstance;
			}
		}
		
		/// <summary>
		/// Fade-in step per 50 ms tick: opacity goes 0.33, 0.66, 0.99, so it is fully in after
		/// three ticks.
		/// </summary>
		double opacityInc = 0.33;
		
		/// <summary>
		/// Fade-out step: CloseForm negates it, so opacity drops 0.1 per tick, about ten ticks from
		/// full.
		/// </summary>
		double opacityDec = 0.1;
		
		/// <summary>
		/// Creates a new splash screen showing the stored version and copyright texts
		/// </summary>
		public Splash()
		{			
			//
			// Required designer variables.
			//
			InitializeComponent();		
			string twoLetterISOLanguageName =
				Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName;
			// Only "ar" and "he" get the right-to-left picture and layout; every other culture
			// uses the left-to-right one.
			bool isRtl = twoLetterISOLanguageName.Equals("ar") ||
				twoLetterISOLanguageName.Equals("he");
			if (Fenvevo.Core.Services.Configuration.Configuration.Oem)
			{
				ComponentResourceManager resources = new ComponentResourceManager(typeof(Splash));
				this.Icon = ((System.Drawing.Icon)(resources.GetObject("oem")));
				pnlPicture.BackgroundImage = isRtl ?
					Fenvevo.Core.Services.Splash.Properties.Resources.splashoemrtl :
					Fenvevo.Core.Services.Splash.Properties.Resources.splashoem;
			}
			else
			{
				if (isRtl)
				{
					pnlPicture.BackgroundImage =
						Fenvevo.Core.Services.Splash.Properties.Resources.splashrtl;
				}
			}
			//
			// Set up form object's properties
			//
			ClientSize = pnlPicture.BackgroundImage.Size;
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			ShowInTaskbar = false;
			
			lblCopyright.Text = splashCopyright;
			lblVersion1.Text = splashVersion;
			lblAllRightsReserved.Text = splashAllRightsReserved;
			if (isRtl)
			{
				int versionLocationX = pnlPicture.Width - lblVersion1.Width - 15;
				int lblCopyrightX = pnlPicture.Width - lblCopyright.Width - 15;
				lblVersion1.Location = new System.Drawing.Point(versionLocationX, 164);
				lblCopyright.RightToLeft = RightToLeft.No;
				lblCopyright.Location = new System.Drawing.Point(lblCopyrightX, 257);
				lblStatus.Location = new System.Drawing.Point(lblCopyrightX, 238);
			}
			//we work with the same thread, so initialize the value only once 
			lblStatus.Text = string.Empty;
			lblVersion1.Show();
			lblCopyright.Show();
			lblStatus.Show();
			//
			// Set up the fader to start fading...
			//
			Opacity = 0.0;
			timer.Interval = TIMER_INTERVAL;
			timer.Start();
		}
		
		/// <summary>
		/// Creates the contents of the splash screen
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Splash));
			this.lblStatus = new System.Windows.Forms.Label();
			this.timer = new System.Windows.Forms.Timer(this.components);
			this.lblVersion1 = new System.Windows.Forms.Label();
			this.lblCopyright = new System.Windows.Forms.Label();
			this.lblAllRightsReserved = new System.Windows.Forms.Label();
			this.pnlPicture = new System.Windows.Forms.Panel();
			this.pnlPicture.SuspendLayout();
			this.SuspendLayout();
			//
			// lblStatus
			//
			this.lblStatus.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.lblStatus, "lblStatus");
			this.lblStatus.ForeColor = System.Drawing.Color.Black;
			this.lblStatus.Name = "lblStatus";
			//
			// timer
			//
			this.timer.Tick += new System.EventHandler(this.TimerTick);
			//
			// lblVersion1
			//
			resources.ApplyResources(this.lblVersion1, "lblVersion1");
			this.lblVersion1.BackColor = System.Drawing.Color.Transparent;
			this.lblVersion1.ForeColor = System.Drawing.Color.Black;
			this.lblVersion1.Name = "lblVersion1";
			//
			// lblCopyright
			//
			resources.ApplyResources(this.lblCopyright, "lblCopyright");
			this.lblCopyright.BackColor = System.Drawing.Color.Transparent;
			this.lblCopyright.ForeColor = System.Drawing.Color.Black;
			this.lblCopyright.Name = "lblCopyright";
			//
			// lblAllRightsReserved
			//
			resources.ApplyResources(this.lblAllRightsReserved, "lblAllRightsReserved");
			this.lblAllRightsReserved.BackColor = System.Drawing.Color.Transparent;
			this.lblAllRightsReserved.ForeColor = System.Drawing.Color.Black;
			this.lblAllRightsReserved.Name = "lblAllRightsReserved";
			//
			// pnlPicture
			//
			this.pnlPicture.BackgroundImage = Fenvevo.Core.Services.Splash.Properties.Resources.splash;
			this.pnlPicture.Controls.Add(this.lblVersion1);
			this.pnlPicture.Controls.Add(this.lblStatus);
			this.pnlPicture.Controls.Add(this.lblAllRightsReserved);
			this.pnlPicture.Controls.Add(this.lblCopyright);
			resources.ApplyResources(this.pnlPicture, "pnlPicture");
			this.pnlPicture.Name = "pnlPicture";
			//
			// Splash
			//
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.pnlPicture);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "Splash";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.pnlPicture.ResumeLayout(false);
			this.pnlPicture.PerformLayout();
			this.ResumeLayout(false);
		}
		
		/// <summary>
		/// Shows the splash screen
		/// </summary>
		/// <param name="version">The version text to show</param>
		/// <param name="copyright">The copyright text to show</param>
		/// <param name="allrightsreserved">The rights reserved text to show</param>
		public static void ShowSplash(string version, string copyright, string allrightsreserved)
		{
			// Only the first call shows a splash; later calls are ignored, including their texts.
			if (splashInstance != null) 
			{
				return;
			}
			
			// Stored in statics before the thread starts because the constructor reads them on the
			// splash thread.
			splashCopyright = copyright;
			splashVersion = version;
			splashAllRightsReserved = allrightsreserved;
			
			//open the splash on a separate thread to not block the main thread
			// in that way, if some asynchronous action takes place in the Splash constructor,
			// the main thread won't be blocked.
			splashThread = new Thread(new ThreadStart(ShowForm));
			// A background thread will not keep the process alive if the splash is never closed.
			splashThread.IsBackground = true;
			splashThread.Start();
			// The null test is made under the lock, so a pulse sent before Wait cannot be missed.
			// Returns only once the instance exists.
			Monitor.Enter(locker);
			if (Splash.splashInstance == null) {
				//the splash screen instance wasn't created so far, wait for it
				Monitor.Wait(locker);
			}
			Monitor.Exit(locker);
		}
		
		/// <summary>
		/// Shows this screen on the current thread, this should be called from a separate thread
		/// </summary>
		private static void ShowForm()
		{
			//prepare the splash screen instance
			Monitor.Enter(locker);
			// Created on this thread so the form and its timer belong to the message loop started
			// below.
			splashInstance = new Splash();
			Monitor.PulseAll(locker);
			Monitor.Exit(locker);
			
			// From here on the controls belong to this thread. Other threads reach the form only
			// through the static fields and opacityInc.
			Application.Run(splashInstance);
		}
		
		/// <summary>
		/// Closes the splash screen nicely
		/// </summary>
		public static void CloseForm()
		{
			// Does not close the form directly, because it may run on another thread. Negating the
			// step makes the next ticks fade out and then dispose.
			if (splashInstance != null && !splashInstance.IsDisposed) {
				//if the splash screen is present and isn't diposed, close it nicely
				splashInstance.opacityInc = -splashInstance.opacityDec;
			}
		}
		
		/// <summary>
		/// Updates the splash screen text, must be called if this screen is shown
		/// </summary>
		/// <param name="newStatus">The status to be shown</param>
		public static void SetStatus(string newStatus)
		{
				// Touches no control, so it can be called from any thread. The text appears on the
				// next tick, at most 50 ms later.
				splashStatus = newStatus;
		}
		
		/// <summary>
		/// Occurs every TIMER_INTERVAL milliseconds, allows the fader to fade and updates the status
		/// </summary>
		/// <param name="sender">The timer object</param>
		/// <param name="e">The event arguments</param>
		void TimerTick(object sender, EventArgs e)
		{
			//
			// Update the status text
			//
			lblStatus.Text = splashStatus;
			//
			// This is a silly way to do a fade out/fade in
			//
			if (opacityInc > 0) {
				// Fade-in stops at 0.98 or above.
				if (Opacity < 0.98) {
					Opacity += opacityInc;
				}
			} else {
				if (Opacity > 0) {
					Opacity += opacityInc;
				} else {
					// Disposing at zero opacity destroys the form, which ends Application.Run and
					// the splash thread.
					Dispose();
				}
			}
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
	}
}
