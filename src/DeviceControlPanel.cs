/*
 * A log panel that wraps another DeviceController. Each command it passes on is echoed into the
 * log with a >> prefix, followed by any text response. Controller must be assigned before a
 * command is typed or sent. Typing a command and pressing Enter sends it as a query.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Ivi.Visa.Interop;
using System.Text.RegularExpressions;
using System.Threading;

namespace GraphLib
{
	public class DeviceControlPanel : UserControl, DeviceController
	{
		private DeviceController controller;
		Thread commandThread;
		bool commandThreadAborted;

		private System.ComponentModel.IContainer components = null;
		private Button buttonClearLog;
		private TextBox textBoxLog;
		private Label label18;
		private TextBox textBoxCommand;
		private Label label17;

		public DeviceController Controller
		{
			set { controller = value; }
		}
		string command = "";

		public DeviceControlPanel()
			: base()
		{
			InitializeComponent();
			this.textBoxCommand.KeyDown += new KeyEventHandler(textBoxCommand_KeyDown);
			this.textBoxLog.TextChanged += new EventHandler(textBoxLog_TextChanged);
		}

		private void textBoxCommand_KeyDown(object sender, KeyEventArgs e)
		{
			// KeyData includes modifiers, so only a bare Enter sends; Shift+Enter does not.
			if (e.KeyData == Keys.Return)
			{
				command = this.textBoxCommand.Text;

				textBoxLog.Text += ">> " + command + "\r\n";

				string response = controller.getResponse(command);
				// Runs of CR and LF collapse to one CRLF, so "1.5\n\n" becomes "1.5\r\n". An empty
				// response, or one that is only a line break, is not logged.
				Regex regex = new Regex(@"[\r\n]+");
				string logText = regex.Replace(response, "\r\n");

				if (logText != "" && logText != "\r\n")
				{
					if (!logText.EndsWith("\r\n"))
						logText += "\r\n";
					this.textBoxLog.Text += logText;
				}
				this.textBoxCommand.Text = "";
				this.textBoxCommand.Select();
				this.textBoxCommand.Focus();

			}
		}

		#region DeviceController メンバ

		public void sendCommand(string command)
		{
			textBoxLog.Text += ">> " + command + "\r\n";
			controller.sendCommand(command);
		}

		public string getResponse(string command)
		{
			textBoxLog.Text += ">> " + command + "\r\n";
			
			Regex regex = new Regex(@"[\r\n]+");
			// Lets pending UI messages, such as the repaint for the echoed command, run before the
			// blocking query.
			Application.DoEvents();
			string response = controller.getResponse(command);
			string logText = regex.Replace(response, "\r\n");

			if (logText != "" && logText != "\r\n")
			{
				if (!logText.EndsWith("\r\n"))
					logText += "\r\n";
				this.textBoxLog.Text += logText;
			}
			return response;
		}

		/// <summary>
		/// Re-enables the input controls. Any exception, including one from a null thread, is
		/// swallowed.
		/// </summary>
		public void AbortCommand()
		{
			try
			{
				textBoxCommand.Enabled = true;
				buttonClearLog.Enabled = true;
				commandThreadAborted = true;
				commandThread.Abort();
				commandThread = null;
			}
			catch (Exception)
			{

			}
		}

		#endregion
		//TextChanged
		void textBoxLog_TextChanged(object sender, EventArgs e)
		{
			// Moves the caret to the end so the log scrolls to the newest text.
			this.textBoxLog.SelectionStart = textBoxLog.TextLength;
			this.textBoxLog.ScrollToCaret();
		}

		private void buttonClearLog_Click(object sender, EventArgs e)
		{
			this.textBoxLog.Text = "";
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.buttonClearLog = new System.Windows.Forms.Button();
			this.textBoxLog = new System.Windows.Forms.TextBox();
			this.label18 = new System.Windows.Forms.Label();
			this.textBoxCommand = new System.Windows.Forms.TextBox();
			this.label17 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// buttonClearLog
			// 
			this.buttonClearLog.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonClearLog.Location = new System.Drawing.Point(588, 10);
			this.buttonClearLog.Name = "buttonClearLog";
			this.buttonClearLog.Size = new System.Drawing.Size(58, 19);
			this.buttonClearLog.TabIndex = 10;
			this.buttonClearLog.Text = "Clear";
			this.buttonClearLog.UseVisualStyleBackColor = true;
			this.buttonClearLog.Click += new System.EventHandler(this.buttonClearLog_Click);
			// 
			// textBoxLog
			// 
			this.textBoxLog.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.textBoxLog.BackColor = System.Drawing.SystemColors.Window;
			this.textBoxLog.Location = new System.Drawing.Point(76, 40);
			this.textBoxLog.Multiline = true;
			this.textBoxLog.Name = "textBoxLog";
			this.textBoxLog.ReadOnly = true;
			this.textBoxLog.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.textBoxLog.Size = new System.Drawing.Size(570, 174);
			this.textBoxLog.TabIndex = 12;
			// 
			// label18
			// 
			this.label18.AutoSize = true;
			this.label18.Location = new System.Drawing.Point(47, 43);
			this.label18.Name = "label18";
			this.label18.Size = new System.Drawing.Size(25, 12);
			this.label18.TabIndex = 11;
			this.label18.Text = "Log:";
			// 
			// textBoxCommand
			// 
			this.textBoxCommand.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.textBoxCommand.Location = new System.Drawing.Point(76, 10);
			this.textBoxCommand.Name = "textBoxCommand";
			this.textBoxCommand.Size = new System.Drawing.Size(493, 19);
			this.textBoxCommand.TabIndex = 8;
			// 
			// label17
			// 
			this.label17.AutoSize = true;
			this.label17.Location = new System.Drawing.Point(15, 13);
			this.label17.Name = "label17";
			this.label17.Size = new System.Drawing.Size(57, 12);
			this.label17.TabIndex = 9;
			this.label17.Text = "Command:";
			// 
			// DeviceControlPanel
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.buttonClearLog);
			this.Controls.Add(this.textBoxLog);
			this.Controls.Add(this.label18);
			this.Controls.Add(this.textBoxCommand);
			this.Controls.Add(this.label17);
			this.Name = "DeviceControlPanel";
			this.Size = new System.Drawing.Size(665, 226);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
