/*
 * Lets the user move labels between an available list (lbLabel) and a traced list (lbTrace) that
 * holds at most TRACE_NUM entries, with multi-select on both sides. The constructor puts the first
 * TRACE_NUM labels in the traced list, the same ones Panel_Variable shows at start, and the rest
 * in the available list. The OK button closes with DialogResult.OK, and the caller then reads
 * Trace_Tip.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using EvraLix;
using EvraLix.Assembler;

namespace EvraLix.ExecuteInterface
{
	public class Select_VariableForm : System.Windows.Forms.Form
	{
		private const int TRACE_NUM = 11;
		private System.Windows.Forms.TextBox tbDesc;
		private System.Windows.Forms.ListBox lbLabel;
		private System.Windows.Forms.Button btnAdd;
		private System.Windows.Forms.Button btnRemove;
		private System.Windows.Forms.ListBox lbTrace;
		private System.Windows.Forms.Button btnOk;

		public LabelTip[] Trace_Tip
		{
			get
			{
				// Returns the traced list in its current display order; added labels go to the end
				// of that order.
				LabelTip[] selected = new LabelTip[this.lbTrace.Items.Count];
				for(int i=0; i<this.lbTrace.Items.Count; i++)
				{
					selected[i] = (LabelTip)lbTrace.Items[i];
				}
				return selected;
			}
		}
		private System.ComponentModel.Container components = null;
		private LabelTip[] tips = null;

		public Select_VariableForm( LabelTip[] tips )
		{
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();
			this.tips = tips;
			this.MaximizeBox = false;
			for(int i=0; i<tips.Length; i++)
			{
				if(i < TRACE_NUM)
				{
					this.lbTrace.Items.Add(tips[i]);
				}
				else
				{
					this.lbLabel.Items.Add(tips[i]);
				}
			}
		}

		/// <summary>
		/// 使用されているリソースに後処理を実行します。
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
		#region Windows フォーム デザイナで生成されたコード 
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.tbDesc = new System.Windows.Forms.TextBox();
			this.lbLabel = new System.Windows.Forms.ListBox();
			this.btnAdd = new System.Windows.Forms.Button();
			this.btnRemove = new System.Windows.Forms.Button();
			this.lbTrace = new System.Windows.Forms.ListBox();
			this.btnOk = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// tbDesc
			// 
			this.tbDesc.BackColor = System.Drawing.Color.White;
			this.tbDesc.Location = new System.Drawing.Point(16, 17);
			this.tbDesc.Multiline = true;
			this.tbDesc.Name = "tbDesc";
			this.tbDesc.ReadOnly = true;
			this.tbDesc.Size = new System.Drawing.Size(464, 77);
			this.tbDesc.TabIndex = 0;
			this.tbDesc.TabStop = false;
			this.tbDesc.Text = "";
			// 
			// lbLabel
			// 
			this.lbLabel.ItemHeight = 16;
			this.lbLabel.Location = new System.Drawing.Point(16, 102);
			this.lbLabel.Name = "lbLabel";
			this.lbLabel.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this.lbLabel.Size = new System.Drawing.Size(192, 244);
			this.lbLabel.TabIndex = 1;
			// 
			// btnAdd
			// 
			this.btnAdd.Location = new System.Drawing.Point(224, 128);
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Size = new System.Drawing.Size(48, 43);
			this.btnAdd.TabIndex = 2;
			this.btnAdd.Text = ">";
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			// 
			// btnRemove
			// 
			this.btnRemove.Location = new System.Drawing.Point(224, 196);
			this.btnRemove.Name = "btnRemove";
			this.btnRemove.Size = new System.Drawing.Size(48, 43);
			this.btnRemove.TabIndex = 3;
			this.btnRemove.Text = "<";
			this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
			// 
			// lbTrace
			// 
			this.lbTrace.ItemHeight = 16;
			this.lbTrace.Location = new System.Drawing.Point(288, 102);
			this.lbTrace.Name = "lbTrace";
			this.lbTrace.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this.lbTrace.Size = new System.Drawing.Size(192, 244);
			this.lbTrace.TabIndex = 4;
			// 
			// btnOk
			// 
			this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOk.Location = new System.Drawing.Point(224, 282);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(48, 59);
			this.btnOk.TabIndex = 5;
			this.btnOk.Text = "OK";
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// Select_VariableForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(7, 16);
			this.ClientSize = new System.Drawing.Size(496, 356);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.lbTrace);
			this.Controls.Add(this.btnRemove);
			this.Controls.Add(this.btnAdd);
			this.Controls.Add(this.lbLabel);
			this.Controls.Add(this.tbDesc);
			this.Font = new System.Drawing.Font("Tahoma", 3.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Millimeter);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Select_VariableForm";
			this.ShowInTaskbar = false;
			this.Text = "トレース対象の選択";
			this.Load += new System.EventHandler(this.Select_VariableForm_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void Select_VariableForm_Load(object sender, System.EventArgs e)
		{
			this.tbDesc.Text = "ここでは、トレース対象とするメモリ領域を設定します。\r\n選択対象となるのはDC,DSで設定されたラベル付きの領域のみです。\r\n左側のボックスから、選択し「>」ボタンで追加します。\r\n一度にトレース可能な領域は" + Select_VariableForm.TRACE_NUM +"個までです。";
		}

		private void btnOk_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			// Rejects the whole addition rather than adding part of it: for example, 9 traced plus
			// 3 selected gives 12 > 11, so a message shows and nothing moves.
			if(this.lbTrace.Items.Count + this.lbLabel.SelectedItems.Count > TRACE_NUM)
			{
				MessageBox.Show("トレース対象は" + Select_VariableForm.TRACE_NUM + "コまでです。", "トレース対象の数" ,	MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}
			// Copies the selected items to an array first, because removing them from lbLabel
			// changes its SelectedItems collection during the loop.
			object[] objs = new object[this.lbLabel.SelectedItems.Count];
			this.lbLabel.SelectedItems.CopyTo(objs, 0);
			for(int i=0; i<objs.Length; i++)
			{
				object o = objs[i];
				this.lbTrace.Items.Add(o);
				this.lbLabel.Items.Remove(o);
			}
		}

		private void btnRemove_Click(object sender, System.EventArgs e)
		{
			// Uses the same copy-first pattern as btnAdd_Click; removing has no count limit.
			object[] objs = new object[this.lbTrace.SelectedItems.Count];
			this.lbTrace.SelectedItems.CopyTo(objs, 0);
			for(int i=0; i<objs.Length; i++)
			{
				object o = objs[i];
				this.lbLabel.Items.Add(o);
				this.lbTrace.Items.Remove(o);
			}
		}
	}
}
