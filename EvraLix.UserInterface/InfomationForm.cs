/*
 * Builds a fixed-size about dialog in code: a centered label with the program name and version
 * sits above one OK button. The dialog has no minimize button, maximize button or taskbar entry,
 * and opens centered over its parent.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace EvraLix.UserInterface
{
	/// <summary>
	/// 情報ダイアログ（ヘルプ→情報）。プログラム名と版を示し、OKで閉じる
	/// </summary>
	public class InfomationForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lName;
		private System.Windows.Forms.Button btnOK;

		public InfomationForm()
		{
			this.lName = new System.Windows.Forms.Label();
			this.btnOK = new System.Windows.Forms.Button();
			// 
			// lName
			// 
			this.lName.Location = new System.Drawing.Point(8, 16);
			this.lName.Size = new System.Drawing.Size(256, 24);
			this.lName.Text = "EvraLix 2.1";
			this.lName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			// With the default 75-pixel button width, x = 98 centers the button in the 272-pixel
			// client area, since (272 - 75) / 2 rounds down to 98. This matches the label's
			// 8-pixel margins on both sides.
			this.btnOK.Location = new System.Drawing.Point(98, 56);
			this.btnOK.Text = "OK";
			// 
			// InfomationForm
			// 
			this.AcceptButton = this.btnOK;
			this.ClientSize = new System.Drawing.Size(272, 92);
			this.Controls.Add(this.lName);
			this.Controls.Add(this.btnOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "情報";
		}
	}
}
