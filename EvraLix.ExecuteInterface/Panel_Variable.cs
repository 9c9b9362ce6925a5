/*
 * Shows a group box of up to TRACE_NUM rows, each pairing a labelled memory word's name with its
 * formatted value and a per-row display style. The constructor builds the controls, loads the
 * first labels through Change_Target, and then picks the first all-rows style, which sets every
 * row's style and redraws. Callers pass the current memory to Update, which keeps the array so
 * later style or target changes can redraw. btnTrace opens the shared Select_VariableForm and
 * applies its chosen labels through Change_Target.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using EvraLix;
using EvraLix.Assembler;
using Label = System.Windows.Forms.Label;
namespace EvraLix.ExecuteInterface
{
	internal class Panel_Variable : System.Windows.Forms.GroupBox
	{
		private const int TRACE_NUM = 11;
		private Button btnTrace = new Button();
		private ToolTip toolTip = new ToolTip();
		private DomainUpDown dudTrace_AllStyle = new DomainUpDown();
		private Label lTrace_Name_Title = new Label();
		private TextBox[] tbTrace_Name = new TextBox[Panel_Variable.TRACE_NUM];
		/// <summary>
		/// Memory index traced by each row, kept parallel to tbTrace_Name, tbTrace_Value and
		/// dudTrace_Style; -1 marks an empty row, whose value Update skips and whose style control
		/// it disables.
		/// </summary>
		private int[] iTrace_Address = new int[Panel_Variable.TRACE_NUM];
		private Label lTrace_Value_Title = new Label();
		private TextBox[] tbTrace_Value = new TextBox[Panel_Variable.TRACE_NUM];
		private Label lTrace_Style_Title = new Label();
		private DomainUpDown[] dudTrace_Style = new DomainUpDown[Panel_Variable.TRACE_NUM];

		private Select_VariableForm selectForm = null;
		/// <summary>
		/// Last array given to Update; it stays null until then, and the row-style handler skips
		/// redrawing while it is null.
		/// </summary>
		private Word[] words = null;
		private LabelTip[] tips = null;

		public Panel_Variable(LabelTip[] tips)
		{
			this.tips = tips;
			this.Text = "Variable";
			// Created once and reused, so the two lists inside it keep the user's last choices
			// between openings of the dialog.
			this.selectForm = new Select_VariableForm(tips);
			this.TabStop = false;
			this.Location = new Point(304, 324);
			this.Size = new Size(340, 338);
			for(int i=0; i<this.iTrace_Address.Length; i++)
			{
				this.iTrace_Address[i] = -1;
			}
			Font sfont = new Font("Tahoma",9,FontStyle.Bold);
			Color maroon       = Color.Maroon;
			Color lightyellow = Color.LightGoldenrodYellow;
			ContentAlignment center   = ContentAlignment.MiddleCenter;
			this.toolTip.AutomaticDelay = 200;

			// btnTrace
			this.btnTrace.Text = "トレース対象の設定";
			this.btnTrace.Location = new Point(8, 16);
			this.btnTrace.Size = new Size(144, 23);
			this.btnTrace.Parent = this;
			this.btnTrace.TabStop = false;
			this.btnTrace.Click += new EventHandler(this.btnTrace_Click);
			this.btnTrace.BackColor = Color.LightGoldenrodYellow;
			this.toolTip.SetToolTip(this.btnTrace, "トレース対象とするラベル付きのDC,DSの領域を設定します。");

			// dudTrace_AllStyle
			this.dudTrace_AllStyle.Parent = this ;
			this.dudTrace_AllStyle.Location = new Point(220, 16);
			this.dudTrace_AllStyle.Size = new Size(116, 19);
			this.dudTrace_AllStyle.BackColor = lightyellow;
			this.dudTrace_AllStyle.Font = sfont;
			this.dudTrace_AllStyle.Items.Add("２進数");
			this.dudTrace_AllStyle.Items.Add("１６進数");
			this.dudTrace_AllStyle.Items.Add("符号なし１０進数");
			this.dudTrace_AllStyle.Items.Add("符号あり１０進数");
			this.dudTrace_AllStyle.Items.Add("文字");
			this.dudTrace_AllStyle.TabStop = false;
			this.dudTrace_AllStyle.SelectedItemChanged += new EventHandler(this.dudTrace_AllStyle_SelectedItemChanged);

			// lTrace_Name_Title
			this.lTrace_Name_Title.Parent = this;
			this.lTrace_Name_Title.Location = new Point(8, 44);
			this.lTrace_Name_Title.Size = new Size(104,23);
			this.lTrace_Name_Title.Text = "トレース対象";
			this.lTrace_Name_Title.TextAlign = center;
			this.lTrace_Name_Title.BackColor = maroon;
			this.lTrace_Name_Title.ForeColor = lightyellow;
			this.lTrace_Name_Title.Font = sfont;

			// tbTrace_Name
			for(int i=0; i<TRACE_NUM; i++)
			{
				this.tbTrace_Name[i] = new TextBox();
				this.tbTrace_Name[i].Parent = this;
				this.tbTrace_Name[i].Size = new Size(104, 23);
				// Rows are 23 pixels tall with a 1 pixel gap, so row i sits at y = 68 + 24*i; the
				// last row (i = 10) starts at 308, inside the 338-pixel box.
				this.tbTrace_Name[i].Location = new Point(8, 68 +(23*i) +(1*i));
				this.tbTrace_Name[i].Font = sfont;
				this.tbTrace_Name[i].BackColor = lightyellow;
				this.tbTrace_Name[i].TextAlign =  HorizontalAlignment.Center;
				this.tbTrace_Name[i].BorderStyle = BorderStyle.None;
				this.tbTrace_Name[i].ReadOnly = true;
				this.tbTrace_Name[i].Multiline = true;
				this.tbTrace_Name[i].TabStop = false;
			}

			// lTrace_Value_Title
			this.lTrace_Value_Title.Parent = this;
			this.lTrace_Value_Title.Location = new Point(112, 44);
			this.lTrace_Value_Title.Size = new Size(168, 23);
			this.lTrace_Value_Title.Text = "値";
			this.lTrace_Value_Title.TextAlign = center;
			this.lTrace_Value_Title.BackColor = maroon;
			this.lTrace_Value_Title.ForeColor = lightyellow;
			this.lTrace_Value_Title.Font = sfont;

			// tbTrace_Value
			for(int i=0; i<TRACE_NUM; i++)
			{
				this.tbTrace_Value[i] = new TextBox();
				this.tbTrace_Value[i].Parent = this;
				this.tbTrace_Value[i].Size = new Size(168, 23);
				this.tbTrace_Value[i].Location = new Point(112, 68 +(23*i) +(1*i));
				this.tbTrace_Value[i].Font = sfont;
				this.tbTrace_Value[i].BackColor = lightyellow;
				this.tbTrace_Value[i].TextAlign =  HorizontalAlignment.Center;
				this.tbTrace_Value[i].BorderStyle = BorderStyle.None;
				this.tbTrace_Value[i].ReadOnly = true;
				this.tbTrace_Value[i].Multiline = true;
				this.tbTrace_Value[i].TabStop = false;
			}

			
			// lTrace_Style_Title
			this.lTrace_Style_Title.Parent = this;
			this.lTrace_Style_Title.Location = new Point(280, 44);
			this.lTrace_Style_Title.Size = new Size(56, 23);
			this.lTrace_Style_Title.Text = "Style";
			this.lTrace_Style_Title.TextAlign = center;
			this.lTrace_Style_Title.BackColor = maroon;
			this.lTrace_Style_Title.ForeColor = lightyellow;
			this.lTrace_Style_Title.Font = sfont;

			// dudTrace_Style
			for(int i=0; i<TRACE_NUM; i++)
			{
				this.dudTrace_Style[i] = new DomainUpDown();
				this.dudTrace_Style[i].Parent = this ;
				this.dudTrace_Style[i].Size = new Size(56,23);
				this.dudTrace_Style[i].Location = new Point(280, 68 +(23*i) +(1*i));
				this.dudTrace_Style[i].Font = sfont;
				this.dudTrace_Style[i].BackColor = lightyellow;
				// Item order must match the STYLE enum values, because Update casts SelectedIndex
				// straight to STYLE.
				this.dudTrace_Style[i].Items.Add("Bin");
				this.dudTrace_Style[i].Items.Add("Hex");
				this.dudTrace_Style[i].Items.Add("UDec");
				this.dudTrace_Style[i].Items.Add("SDec");
				this.dudTrace_Style[i].Items.Add("Char");
				this.dudTrace_Style[i].TabStop = false;
				this.dudTrace_Style[i].SelectedItemChanged += new EventHandler(this.Panel_Variable_SelectedItemChanged);
			}
			// When every label fits, all are shown and the chooser button is disabled. Otherwise
			// only the first TRACE_NUM are shown: for example, 15 labels fill rows 0..10 with
			// tips[0]..tips[10], and the button lets the user swap in the others. Change_Target
			// needs this cap because it indexes the row arrays by position in tips.
			if(tips.Length <= TRACE_NUM)
			{
				this.Change_Target(tips);
				this.btnTrace.Enabled = false;
			}
			else
			{
				LabelTip[] ltemp = new LabelTip[TRACE_NUM];
				for(int i=0; i<tips.Length; i++)
				{
					if(i < TRACE_NUM)
					{
						ltemp[i] = tips[i];
					}
					else
					{
						break;
					}
				}
				this.Change_Target(ltemp);
				this.btnTrace.Enabled = true;
			}
			// This must come last. Until now each row's SelectedIndex is -1, so the Update run by
			// Change_Target falls to the default case and reads no word while words is still null.
			// Setting index 0 here raises the all-style handler, which sets every row to Bin.
			this.dudTrace_AllStyle.SelectedIndex = 0;
		}
		/// <summary>
		/// Clears every row to -1 first, so rows beyond tips.Length become empty. It then gives the
		/// first tips.Length rows each label's address and name, and redraws with the stored words.
		/// tips may hold at most TRACE_NUM entries.
		/// </summary>
		public void Change_Target(LabelTip[] tips)
		{
			for(int i=0; i<TRACE_NUM; i++)
			{
				this.iTrace_Address[i] = -1;
				this.tbTrace_Name[i].Text = "";
				this.tbTrace_Value[i].Text ="";
			}
			for(int i=0; i<tips.Length; i++)
			{
				this.iTrace_Address[i] = tips[i].Address;
				this.tbTrace_Name[i].Text = tips[i].LabelName;
				this.tbTrace_Value[i].Text ="";
			}
			this.Update(this.words);
		}
		public void Update(Word[] all)
		{
			this.words = all;
			for(int i=0; i<TRACE_NUM; i++)
			{
				if(this.iTrace_Address[i] == -1)
				{
					this.dudTrace_Style[i].Enabled = false;
					continue;
				}
				else
				{
					this.dudTrace_Style[i].Enabled = true;
				}
				// A SelectedIndex of -1 (nothing chosen yet) matches no named STYLE, so it lands
				// in default and leaves the value text as it is.
				switch((STYLE)this.dudTrace_Style[i].SelectedIndex)
				{
					case STYLE.BINARY:
						this.tbTrace_Value[i].Text = this.words[this.iTrace_Address[i]].GetBinaryValue();
						break;
					case STYLE.HEX:
						this.tbTrace_Value[i].Text = "0x" + this.words[this.iTrace_Address[i]].GetHexValue();
						break;
					case STYLE.UDEC :
						this.tbTrace_Value[i].Text = this.words[this.iTrace_Address[i]].GetUnsignedInt32Value();
						break;
					case STYLE.SDEC :
						this.tbTrace_Value[i].Text = this.words[this.iTrace_Address[i]].GetSignedInt32Value();
						break;
					// A one-character result is shown in quotes, such as 'A'; any other result is
					// shown with a 0x prefix.
					case STYLE.CHAR:
						string temp = this.words[this.iTrace_Address[i]].GetCharValue();
						if(temp.Length == 1)
						{
							this.tbTrace_Value[i].Text = "'" + temp[0] + "'";
						}
						else
						{
							this.tbTrace_Value[i].Text = "0x" + temp;
						}
						break;
					default:
						break;
				}
			}
		}
		private void dudTrace_AllStyle_SelectedItemChanged(object sender, EventArgs e)
		{
			// Copies the chosen index to every row; each row's change raises its own
			// SelectedItemChanged, and that handler redraws.
			DomainUpDown dud = (DomainUpDown)sender;
			for(int i=0; i<TRACE_NUM; i++)
			{
				this.dudTrace_Style[i].SelectedIndex = dud.SelectedIndex;
			}
		}
		private void Panel_Variable_SelectedItemChanged(object sender, EventArgs e)
		{
			// Skips the redraw until Update has supplied memory at least once.
			if(this.words != null)
			{
				this.Update(this.words);
			}
		}
		private void btnTrace_Click(object sender, EventArgs e)
		{
			// OK comes from btnOk's DialogResult. Closing the dialog any other way keeps the
			// current targets, even if the lists inside the form were edited.
			if(this.selectForm.ShowDialog(this) == DialogResult.OK)
			{
				this.Change_Target(this.selectForm.Trace_Tip);
			}
		}
	}
	/// <summary>
	/// Display formats in the same order as the items of both style controls, so a SelectedIndex
	/// maps directly to a value.
	/// </summary>
	public enum STYLE
	{
		BINARY = 0,
		HEX,
		UDEC,
		SDEC,
		CHAR
	}
}
