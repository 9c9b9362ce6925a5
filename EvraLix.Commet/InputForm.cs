/*
 * Dialog that collects one line of input for the IN instruction. The OK button accepts the text
 * only if every character has a code from Characters. The EOF button accepts with the EOF flag set
 * instead. The Closing handler refuses to close the form until one of the buttons has accepted, so
 * invalid text keeps the dialog open.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using EvraLix.Assembler;


namespace EvraLix.Commet
{
	/// <summary>
	/// InputForm の概要の説明です。
	/// </summary>
	public class InputForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox tbInput;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnEOF;
		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// bEOF is true only after the EOF button. bOK allows the form to close, and InputForm_Load
		/// clears both.
		/// </summary>
		bool bEOF = false;
		bool bOK = false;

		public InputForm()
		{
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();
			this.tbInput.Text = "";
		}

		/// <summary>
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows フォーム デザイナで生成されたコード
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(InputForm));
			this.label1 = new System.Windows.Forms.Label();
			this.tbInput = new System.Windows.Forms.TextBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnEOF = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(368, 24);
			this.label1.TabIndex = 0;
			this.label1.Text = "文字列を入力してください。256文字以内です。";
			// 
			// tbInput
			// 
			this.tbInput.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.tbInput.Location = new System.Drawing.Point(8, 40);
			this.tbInput.Name = "tbInput";
			this.tbInput.Size = new System.Drawing.Size(600, 22);
			this.tbInput.TabIndex = 1;
			this.tbInput.Text = "";
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(528, 8);
			this.btnOK.Name = "btnOK";
			this.btnOK.TabIndex = 2;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnEOF
			// 
			this.btnEOF.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnEOF.Location = new System.Drawing.Point(448, 8);
			this.btnEOF.Name = "btnEOF";
			this.btnEOF.TabIndex = 3;
			this.btnEOF.Text = "EOF";
			this.btnEOF.Click += new System.EventHandler(this.btnEOF_Click);
			// 
			// InputForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.ClientSize = new System.Drawing.Size(618, 72);
			this.Controls.Add(this.btnEOF);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.tbInput);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "InputForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "入力";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.InputForm_Closing);
			this.Load += new System.EventHandler(this.InputForm_Load);
			this.ResumeLayout(false);

		}
		#endregion

		public string InputText
		{
			get
			{
				return tbInput.Text;
			}
		}
		public bool EOF
		{
			get
			{
				return bEOF;
			}
		}

		/// <summary>
		/// Get_CharCode is called only to check each character. The first character that throws
		/// CharacterCodeNotFoundException blocks acceptance, and the designer's DialogResult then
		/// fails to close the form because bOK is still false.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			for(int i = 0 ; i<this.tbInput.Text.Length ; i++)
			{
				try
				{
					Characters.Get_CharCode(tbInput.Text[i]);
				}
				catch(CharacterCodeNotFoundException)
				{
					MessageBox.Show("半角英数字以外の文字は不正です。", "文字コードエラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
			}
			bOK = true;
			this.DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// Cancels every close, including the title-bar close, until OK or EOF has set bOK.
		/// </summary>
		private void InputForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if(!bOK)
				e.Cancel = true;
		}

		/// <summary>
		/// Accepts with the EOF flag set. The typed text is left as is, and IN ignores it.
		/// </summary>
		private void btnEOF_Click(object sender, System.EventArgs e)
		{
			bEOF = true;
			bOK = true;
			this.DialogResult = DialogResult.OK;
		}

		private void InputForm_Load(object sender, System.EventArgs e)
		{
			bOK = bEOF = false;
		}

	}
}
