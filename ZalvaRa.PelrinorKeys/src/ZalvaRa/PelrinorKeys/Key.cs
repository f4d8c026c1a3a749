/*
 * Keeps one process-wide current user key and a static USB notification event, and defines a
 * fixed-layout dialog with Retry and Cancel buttons. SimpleTest checks the current key by asking
 * it for an encryption key. UsbEventArrived forwards a WMI event to the subscribers of USBEvent.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Management;
//===========================================
namespace ZalvaRa.PelrinorKeys
{
	public static class Key
	{
		private static UserKey UserKey = null;

		public static UserKey current
		{
			get {	return UserKey; }
			set {	UserKey = value; }
		}

		/// <summary>
		/// Any exception, including the null reference when current was never set, yields false;
		/// the key that is produced is discarded.
		/// </summary>
		public static bool SimpleTest()
		{
			try {
				current.CreateEncryptionKey(666);
			}
			catch {
				return false;
			}
			return true;
		}

		//==========   events   ====================================
		public delegate void USBEventHandler(Object sender, EventArgs e);
		private static USBEventHandler usbEvent = null;
		public static event USBEventHandler USBEvent 
		{
			// Synchronized on a static accessor locks on the type, so concurrent add and remove
			// calls do not lose handlers.
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add { usbEvent += value; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove { usbEvent -= value; }
		}

		public static bool InitWatch() { return true; }
		public static void StopWatch() {}
		public static void UsbEventArrived(Object sender, EventArrivedEventArgs e)
		{
			// Subscribers get null for both sender and arguments; the WMI event data is not passed
			// on.
			if (usbEvent != null) usbEvent(null, null);
		}
	}

	public class KeyNotFound : Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button btRetry;
		private System.Windows.Forms.Label lbText;
		private System.Windows.Forms.Button btCancel;

		public KeyNotFound() {InitializeComponent();}
		/// <summary>
		/// InitializeComponent must run first because it creates lbText; the given text then
		/// replaces the text from resources.
		/// </summary>
		public KeyNotFound(String text) { InitializeComponent(); lbText.Text = text;}

		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager keynf_cm = new System.ComponentModel.ComponentResourceManager(typeof(KeyNotFound));
			this.btRetry = new System.Windows.Forms.Button();
			this.lbText = new System.Windows.Forms.Label();
			this.btCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// btRetry
			// 
			this.btRetry.DialogResult = System.Windows.Forms.DialogResult.Retry;
			keynf_cm.ApplyResources(this.btRetry, "btRetry");
			this.btRetry.Name = "btRetry";
			this.btRetry.UseVisualStyleBackColor = true;
			// 
			// lbText
			// 
			keynf_cm.ApplyResources(this.lbText, "lbText");
			this.lbText.Name = "lbText";
			// 
			// btCancel
			// 
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Abort;
			keynf_cm.ApplyResources(this.btCancel, "btCancel");
			this.btCancel.Name = "btCancel";
			this.btCancel.UseVisualStyleBackColor = true;
			// 
			// KeyNotFoundForm
			// 
			keynf_cm.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.lbText);
			this.Controls.Add(this.btRetry);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "KeyNotFoundForm";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
