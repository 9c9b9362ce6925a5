/*
 * Shows a program stepping through a `Commet` instance and redraws panels for its flags, stack
 * pointer, PR, memory, stack, GR, variables, source line and output. The constructor stores the
 * words, start address, source and label tips, then creates each panel once and parents it to the
 * form. `Initialize` builds a fresh `Commet`, loads the program and calls `Update_State`, which
 * reads the `Commet` state and pushes it into the panels. The Next and End buttons advance the
 * `Commet` and then repeat that same refresh. After every refresh, both buttons are enabled from
 * `CanForward`.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using EvraLix.Assembler;
using EvraLix.Commet;
using Label = System.Windows.Forms.Label;

namespace EvraLix.ExecuteInterface
{
	public class executeForm : System.Windows.Forms.Form
	{
		
		private System.Windows.Forms.Button btnInitialize;
		private System.Windows.Forms.Button btnNext;
		private System.Windows.Forms.Button btnEnd;
		private System.Windows.Forms.Button btnClose;
		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Data.DataColumn dcMemBinary;
		private System.Data.DataTable dtMemory;
		private System.Data.DataTable dtStack;
		private System.Data.DataColumn dcStackBinary;
		private System.Data.DataColumn dcStackHex;
		private System.Windows.Forms.ToolTip ttHint;
		private System.Data.DataColumn dcMemHex;
		private System.Data.DataSet dataset;
		private System.Data.DataTable dtGR;
		private System.Data.DataColumn dcNo;
		private System.Data.DataColumn dcValue;

		/// <summary>
		/// These four values are kept for the form's lifetime so that `Initialize` can load the
		/// same program again when the reload button is pressed.
		/// </summary>
		private string	source = "";			// Source Code

		private EvraLix.Assembler.Word[]	words = null;	// CASL Words
		/// <summary>
		/// Passed to `Load_Program` together with `words`; the constructor always overwrites the -1
		/// default.
		/// </summary>
		private int					start	= -1;	// CASL Start Address
		private EvraLix.Assembler.LabelTip[]	tips = null;	// CASL Label Tips

		/// <summary>
		/// `Initialize` replaces this with a new instance, so a reload discards all register,
		/// memory and output state from the previous run.
		/// </summary>
		private EvraLix.Commet.Commet commet;

		//
		//　Panels
		//
		private Panel_GR	pGR   = null;
		private Panel_Variable		pVariable = null;
		private Panel_Source		pSource   = null;
		private Panel_Output		pOutput   = null;
		private Panel_Flag			pFlag     = null;
		private Panel_StackPointer	pStackPt  = null;
		private Panel_ProgramRegister	pPR   = null;
		private Panel_Memory		pMemory   = null;
		private Panel_Stack			pStack    = null;
		
		private System.Windows.Forms.PictureBox pictureBox1;

		public executeForm(EvraLix.Assembler.Word[] words,int start,
							string source,EvraLix.Assembler.LabelTip[] tips)
		{
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();
			// Layout is suspended while the nine panels are added and resumed once at the end of
			// the constructor.
			this.SuspendLayout();
			this.words	= words;
			this.start	= start;
			this.source	= source;
			this.tips	= tips;
			//
			//　Initialize Panel GR
			//
			this.pGR	 = new Panel_GR();
			// Setting `Parent` adds the panel to the form's controls; `Panel_Flag` and `Panel_GR`
			// set their own location and size in their constructors.
			this.pGR.Parent = this;
			//
			//　Initialize Panel Variable
			//
			this.pVariable	 = new Panel_Variable(this.tips);
			this.pVariable.Parent = this;
			//
			//　Initialize Panel Source
			//
			this.pSource	 = new Panel_Source(this.source);
			this.pSource.Parent = this;
			//
			//　Initialize Panel Output
			//
			this.pOutput	 = new Panel_Output();
			this.pOutput.Parent = this;
			//
			//　Initialize Panel Flag
			//
			this.pFlag	 = new Panel_Flag();
			this.pFlag.Parent = this;
			//
			//　Initialize Panel Stack Pointer
			//
			this.pStackPt = new Panel_StackPointer();
			this.pStackPt.Parent = this;
			//
			//　Initialize Panel Program Register
			//
			this.pPR	 = new Panel_ProgramRegister();
			this.pPR.Parent = this;
			//
			//　Initialize Panel Memory
			//
			this.pMemory	 = new Panel_Memory();
			this.pMemory.Parent = this;
			//
			//　Initialize Panel Stack
			//
			this.pStack	 = new Panel_Stack();
			this.pStack.Parent = this;
			//
			// ThisForm
			//
			this.Initialize();
			this.ResumeLayout();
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

		/// <summary>
		/// Refreshes panels from the current `Commet` state. When PR lies outside the loaded words,
		/// it shows a message, sets `End` and returns before the memory, stack, GR, variable,
		/// source and output panels are touched. Any exception here shows an error and closes the
		/// form.
		/// </summary>
		private void Update_State()
		{
			try
			{
				this.pFlag.Update(this.commet.OF,this.commet.Sign,this.commet.Zero);
				// A stack pointer of -1 is displayed as 0.
				if(commet.MemAdmin.StackPointer==-1) this.pStackPt.Update(0);
				else this.pStackPt.Update(commet.MemAdmin.StackPointer);
				
				this.pPR.Update(this.commet.PR);
				///////////////////////////////////////////////////////////////
				int	adr = commet.PR;
				ArrayList	list = new ArrayList();
				// The bound is the length of the loaded `words` array, not the memory size.
				if(0<=adr && adr<this.words.Length)
				{
					WordInstruction w = commet.MemAdmin.GetWord(adr) as WordInstruction;
					if(w!=null)
					{
						list.Add(adr);
						if(w.Word_Length==2 || w.Word_Length==3)
						{
							list.Add(adr+1);
						}
						if(w.Word_Length==3)
						{
							list.Add(adr+2);
						}
					}
					else list.Add(adr);
				}
				else
				{
					MessageBox.Show("不正なスタック操作が行われています。",
									"無効なスタックの値",
									MessageBoxButtons.OK,
									MessageBoxIcon.Information);
					// Marks the run as ended; the panels updated before this point keep their new
					// values and the rest keep their old ones.
					commet.End	= true;
					return;
				}
				// `ToArray(typeof(int))` is needed because `ArrayList` holds boxed objects.
				int[]	blueAdr = (int[])list.ToArray(typeof(int));
				///////////////////////////////////////////////////////////////
				this.pMemory.Update(this.commet.MemAdmin.Memory,blueAdr);
				this.pStack.Update(this.commet.MemAdmin.Stack,
									this.commet.MemAdmin.StackPointer);
				this.pGR.Update(this.commet.GR);
				this.pVariable.Update(this.commet.MemAdmin.Memory);
				// The source panel receives the word's `Line` minus one, so `Line` 1 maps to 0.
				this.pSource.Update(commet.MemAdmin.GetWord(commet.PR).Line - 1);
				this.pOutput.Update(commet.Output);
			}
			catch(Exception)
			{
				MessageBox.Show("申し訳ありません。回復できないエラーが発生しました。開発者にこの状況を報告してください。","エラー",
					MessageBoxButtons.OK,MessageBoxIcon.Error);
				this.Close();
			}
		}

		#region Windows フォーム デザイナで生成されたコード 
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(executeForm));
			this.dtMemory = new System.Data.DataTable();
			this.dcMemBinary = new System.Data.DataColumn();
			this.dcMemHex = new System.Data.DataColumn();
			this.dtStack = new System.Data.DataTable();
			this.dcStackBinary = new System.Data.DataColumn();
			this.dcStackHex = new System.Data.DataColumn();
			this.btnInitialize = new System.Windows.Forms.Button();
			this.btnNext = new System.Windows.Forms.Button();
			this.btnEnd = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			this.ttHint = new System.Windows.Forms.ToolTip(this.components);
			this.dataset = new System.Data.DataSet();
			this.dtGR = new System.Data.DataTable();
			this.dcNo = new System.Data.DataColumn();
			this.dcValue = new System.Data.DataColumn();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.dtMemory)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dtStack)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dataset)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dtGR)).BeginInit();
			this.SuspendLayout();
			// 
			// dtMemory
			// 
			this.dtMemory.Columns.AddRange(new System.Data.DataColumn[] {
																			this.dcMemBinary,
																			this.dcMemHex});
			this.dtMemory.TableName = "Memory";
			// 
			// dcMemBinary
			// 
			this.dcMemBinary.ColumnName = "Binary";
			this.dcMemBinary.ReadOnly = true;
			// 
			// dcMemHex
			// 
			this.dcMemHex.ColumnName = "Hex";
			this.dcMemHex.ReadOnly = true;
			// 
			// dtStack
			// 
			this.dtStack.Columns.AddRange(new System.Data.DataColumn[] {
																		   this.dcStackBinary,
																		   this.dcStackHex});
			this.dtStack.TableName = "Stack";
			// 
			// dcStackBinary
			// 
			this.dcStackBinary.Caption = "Binary";
			this.dcStackBinary.ColumnName = "Binary";
			this.dcStackBinary.ReadOnly = true;
			// 
			// dcStackHex
			// 
			this.dcStackHex.Caption = "Hex";
			this.dcStackHex.ColumnName = "Hex";
			this.dcStackHex.ReadOnly = true;
			// 
			// btnInitialize
			// 
			this.btnInitialize.BackColor = System.Drawing.Color.LightGoldenrodYellow;
			this.btnInitialize.Location = new System.Drawing.Point(688, 632);
			this.btnInitialize.Name = "btnInitialize";
			this.btnInitialize.Size = new System.Drawing.Size(72, 32);
			this.btnInitialize.TabIndex = 4;
			this.btnInitialize.Text = "再ロード";
			this.btnInitialize.Click += new System.EventHandler(this.btnInitialize_Click);
			// 
			// btnNext
			// 
			this.btnNext.BackColor = System.Drawing.Color.LightGoldenrodYellow;
			this.btnNext.Location = new System.Drawing.Point(760, 632);
			this.btnNext.Name = "btnNext";
			this.btnNext.Size = new System.Drawing.Size(72, 32);
			this.btnNext.TabIndex = 1;
			this.btnNext.Text = "次へ";
			this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
			// 
			// btnEnd
			// 
			this.btnEnd.BackColor = System.Drawing.Color.LightGoldenrodYellow;
			this.btnEnd.Location = new System.Drawing.Point(832, 632);
			this.btnEnd.Name = "btnEnd";
			this.btnEnd.Size = new System.Drawing.Size(72, 32);
			this.btnEnd.TabIndex = 2;
			this.btnEnd.Text = "最後まで";
			this.btnEnd.Click += new System.EventHandler(this.btnEnd_Click);
			// 
			// btnClose
			// 
			this.btnClose.BackColor = System.Drawing.Color.LightGoldenrodYellow;
			this.btnClose.Location = new System.Drawing.Point(928, 632);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(80, 32);
			this.btnClose.TabIndex = 3;
			this.btnClose.Text = "閉じる";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// ttHint
			// 
			this.ttHint.AutomaticDelay = 200;
			// 
			// dataset
			// 
			this.dataset.DataSetName = "Memory";
			this.dataset.EnforceConstraints = false;
			this.dataset.Locale = new System.Globalization.CultureInfo("ja-JP");
			this.dataset.Tables.AddRange(new System.Data.DataTable[] {
																		 this.dtMemory,
																		 this.dtStack,
																		 this.dtGR});
			// 
			// dtGR
			// 
			this.dtGR.Columns.AddRange(new System.Data.DataColumn[] {
																		this.dcNo,
																		this.dcValue});
			this.dtGR.TableName = "GR";
			// 
			// dcNo
			// 
			this.dcNo.ColumnName = "NO.";
			this.dcNo.ReadOnly = true;
			// 
			// dcValue
			// 
			this.dcValue.ColumnName = "値";
			this.dcValue.ReadOnly = true;
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(408, 16);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(189, 38);
			this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBox1.TabIndex = 13;
			this.pictureBox1.TabStop = false;
			// 
			// executeForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(7, 15);
			this.BackColor = System.Drawing.SystemColors.Control;
			this.ClientSize = new System.Drawing.Size(1018, 672);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.btnEnd);
			this.Controls.Add(this.btnInitialize);
			this.Controls.Add(this.btnNext);
			this.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.Name = "executeForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "EvraLix 2.1 -実行画面-";
			((System.ComponentModel.ISupportInitialize)(this.dtMemory)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dtStack)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dataset)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dtGR)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Called by both the constructor and the reload button. It always rebuilds the `Commet`,
		/// loads, renders, then sets the buttons.
		/// </summary>
		private void Initialize()
		{
			commet = new Commet.Commet();
			commet.Load_Program(words,start);
			this.Update_State();
			// When `CanForward` is false, both stepping buttons are disabled, so the user can only
			// reload or close.
			this.btnNext.Enabled=commet.CanForward();
			this.btnEnd.Enabled=commet.CanForward();
		}

		private void btnClose_Click(object sender, System.EventArgs e)
		{
			this.Close();
			this.Dispose();
		}

		/// <summary>
		/// Executes one instruction and refreshes. The `IndexOutOfRangeException` handler must come
		/// before the general `Exception` handler, or C# rejects the unreachable catch. Both paths
		/// show a message, then close and dispose the form.
		/// </summary>
		private void btnNext_Click(object sender, System.EventArgs e)
		{
			try
			{
				this.commet.Next_Instruction();
				this.Update_State();
				this.btnNext.Enabled=commet.CanForward();
				this.btnEnd.Enabled=commet.CanForward();
			}
			catch(IndexOutOfRangeException)
			{
				MessageBox.Show("無効なアドレスを参照しました。終了します","エラー",
					MessageBoxButtons.OK,MessageBoxIcon.Error);
				this.Close();
				this.Dispose();
			}
			catch(Exception)
			{
				MessageBox.Show("エラーが発生しました。終了します。","エラー",
					MessageBoxButtons.OK,MessageBoxIcon.Error);
				this.Close();
				this.Dispose();
			}
		}

		private void btnInitialize_Click(object sender, System.EventArgs e)
		{
			this.Initialize();			
		}

		/// <summary>
		/// `Go_Last_Instruction` runs in a single call, and `Update_State` follows once, so no
		/// intermediate states are displayed. On error the form is closed without an explicit
		/// `Dispose`.
		/// </summary>
		private void btnEnd_Click(object sender, System.EventArgs e)
		{
			try
			{
				this.commet.Go_Last_Instruction();
				this.Update_State();
				this.btnNext.Enabled=commet.CanForward();
				this.btnEnd.Enabled=commet.CanForward();
			}
			catch(IndexOutOfRangeException)
			{
				MessageBox.Show("無効なアドレスを参照しました。終了します","エラー",
					MessageBoxButtons.OK,MessageBoxIcon.Error);
				this.Close();
			}
			catch(Exception)
			{
				MessageBox.Show("エラー我発生しました。終了します。","エラー",
					MessageBoxButtons.OK,MessageBoxIcon.Error);
				this.Close();
			}
		}
	}

	//////////////////////////////////////////////////////////////////////////////
	//////////////////////////////////////////////////////////////////////////////
	class Panel_Flag : GroupBox
	{
		private	Label	lOverflow = new Label();
		private	Label	lSign	  = new Label();
		private	Label	lZero	  = new Label();
		private ToolTip	tip		  = new ToolTip();

		/// <summary>
		/// Lays out three 24×24 labels in one row at x = 8, 32 and 56, all starting at "0", each
		/// with its own tooltip.
		/// </summary>
		public Panel_Flag()
		{
			this.Location = new System.Drawing.Point(24,8);
			this.Size = new System.Drawing.Size(88,48);
			this.Text = "FR";
			this.TabStop = false;
			this.tip.AutomaticDelay = 150;

			lZero.Parent		= this;
			lOverflow.Parent	= lSign.Parent	= this;
			lOverflow.Size		= lSign.Size	= lZero.Size	= new System.Drawing.Size(24,24);
			lOverflow.BackColor	= lSign.BackColor	= lZero.BackColor	= Color.White;
			lOverflow.TextAlign	= lSign.TextAlign	= lZero.TextAlign	= System.Drawing.ContentAlignment.MiddleCenter;
			lOverflow.BorderStyle	= lSign.BorderStyle	= lZero.BorderStyle	= BorderStyle.FixedSingle;
			lOverflow.Font		= lSign.Font	= lZero.Font	= new Font("Tahoma",9.0f);
			lOverflow.Text		= lSign.Text	= lZero.Text	= "0";
			lOverflow.Location	= new System.Drawing.Point(8,16);
			tip.SetToolTip(lOverflow,"オーバーフローフラグ");
			lSign.Location		= new System.Drawing.Point(32,16);
			tip.SetToolTip(lSign,"サイン（符号）フラグ");
			lZero.Location		= new System.Drawing.Point(56,16);
			tip.SetToolTip(lZero,"ゼロフラグ");
		}
		/// <summary>
		/// Each flag is rendered as "1" for true and "0" for false.
		/// </summary>
		public void Update(bool bOF,bool bSign,bool bZero)
		{
			lOverflow.Text	= (bOF ? "1" : "0");
			lSign.Text		= (bSign ? "1" : "0");
			lZero.Text		= (bZero ? "1" : "0");
		}
		/// <summary>
		/// These properties read state back from the label text, so they return true only while the
		/// text is exactly "1".
		/// </summary>
		public bool Flag_Overflow{	get{return lOverflow.Text=="1"?true:false;}
									set{lOverflow.Text = value ? "1" : "0";}}
		public bool Flag_Sign{		get{return lSign.Text=="1"?true:false;}
									set{lSign.Text = value ? "1" : "0";}}
		public bool Flag_Zero{		get{return lZero.Text=="1"?true:false;}
									set{lZero.Text = value ? "1" : "0";}}
	}//	end of Class Panel_Flag
	
	//////////////////////////////////////////////////////////////////////////////
	//////////////////////////////////////////////////////////////////////////////
	class Panel_GR : GroupBox
	{
		/// <summary>
		/// Sizes the name, value and style arrays; `Update` reads `gr[0]` to `gr[7]`, so the array
		/// passed in needs at least eight entries.
		/// </summary>
		private const int	GR_NUM = 8;	// # of GR

		private Label	label			 = new Label();
		private DomainUpDown dudGR_AllStyle = new DomainUpDown();
		private Label	lGR_Name_Title	= new Label();
		private TextBox[]	tbGR_Name		= new TextBox[GR_NUM];
		private Label	lGR_Value_Title	= new Label();
		private TextBox[]	tbGR_Value		= new TextBox[GR_NUM];
		private Label	lGR_Style_Title	= new Label();
		private DomainUpDown[] dudGR_Style		= new DomainUpDown[GR_NUM];

		/// <summary>
		/// Last array passed to `Update`, kept so that a style change can re-render without new
		/// data; it stays null until the first `Update`.
		/// </summary>
		private EvraLix.Assembler.Word[]	gr = null;
		private ToolTip	tip = new ToolTip();

		public Panel_GR()
		{
			this.Size = new System.Drawing.Size(340,260);
			this.Location = new System.Drawing.Point(304,64);
			this.Text = "General-Register";
			this.TabStop = false;

			Font font = new Font("Tahoma",9.0f,FontStyle.Bold);
			Color	cForeTitle = Color.Maroon;
			Color	cBackGray = Color.LightGoldenrodYellow;
			ContentAlignment ca = ContentAlignment.MiddleCenter;
			// Label & DomainUpDown for DISP MODE
			label.Location = new System.Drawing.Point(100,16);
			label.AutoSize= true;
			label.Parent   = this;
			label.Text     = "表示形式(All) : ";
			label.TextAlign= ContentAlignment.MiddleRight;
			label.Font	   = font;

			dudGR_AllStyle.Parent	   = this;
			dudGR_AllStyle.Location	   = new System.Drawing.Point(216,16);
			dudGR_AllStyle.Size		   = new System.Drawing.Size(116,19);
			dudGR_AllStyle.BackColor   = cBackGray;
			dudGR_AllStyle.Font		   = font;
			dudGR_AllStyle.SelectedItemChanged	+= new EventHandler(this.dudGR_AllStyle_SelectedItemChanged);
			dudGR_AllStyle.Items.Add("２進数");
			dudGR_AllStyle.Items.Add("１６進数");
			dudGR_AllStyle.Items.Add("符号なし１０進数");
			dudGR_AllStyle.Items.Add("符号あり１０進数");
			dudGR_AllStyle.Items.Add("文字");
			dudGR_AllStyle.TabStop = false;
			// Label GR Name Title
			this.lGR_Name_Title.Parent		= this;
			this.lGR_Name_Title.Location	= new System.Drawing.Point(8,40);
			this.lGR_Name_Title.Size		= new System.Drawing.Size(40,23);
			this.lGR_Name_Title.Text		= "GR";
			this.lGR_Name_Title.TextAlign	= ca;
			this.lGR_Name_Title.BackColor	= cForeTitle;
			this.lGR_Name_Title.ForeColor	= Color.LightGoldenrodYellow;
			this.lGR_Name_Title.Font		= font;
			// TextBox GR Name
			for(int i=0;i<GR_NUM;i++)
			{
				tbGR_Name[i] = new TextBox();
				tbGR_Name[i].Parent		= this;
				tbGR_Name[i].Size		= new System.Drawing.Size(40,23);
				tbGR_Name[i].Multiline	= true;
				// Row y is 64 + i*24, for example 136 for i=3. The value and style columns use the
				// same formula, so each GR row lines up across all three columns.
				tbGR_Name[i].Location	= new System.Drawing.Point(8,40+24+i*23 + i);

				tbGR_Name[i].Font		= font;
				tbGR_Name[i].BackColor = cBackGray;

				tbGR_Name[i].Text		= "GR"+i.ToString();
				tbGR_Name[i].TextAlign	= HorizontalAlignment.Center;
				tbGR_Name[i].ReadOnly	= true;
				tbGR_Name[i].BorderStyle= BorderStyle.None;
				tbGR_Name[i].TabStop	= false;
			}
			// Label GR Value Title
			this.lGR_Value_Title.Parent		= this;
			this.lGR_Value_Title.Location	= new System.Drawing.Point(48,40);
			this.lGR_Value_Title.Size		= new System.Drawing.Size(228,23);
			this.lGR_Value_Title.Text		= "値";
			this.lGR_Value_Title.TextAlign	= ca;
			this.lGR_Value_Title.BackColor	= Color.Maroon;
			this.lGR_Value_Title.ForeColor	= Color.LightGoldenrodYellow;
			this.lGR_Value_Title.Font		= font;
			// TextBox GR Value
			for(int i=0;i<GR_NUM;i++)
			{
				tbGR_Value[i]		= new TextBox();
				tbGR_Value[i].Parent= this;
				tbGR_Value[i].Multiline	= true;
				tbGR_Value[i].Size	= new System.Drawing.Size(228,23);
				tbGR_Value[i].Location=	new Point(48,40+24+i*23 + i);
				tbGR_Value[i].Font	= font;
				tbGR_Value[i].BackColor = cBackGray;
				tbGR_Value[i].TextAlign	= HorizontalAlignment.Center;
				tbGR_Value[i].ReadOnly	= true;
				tbGR_Value[i].BorderStyle= BorderStyle.None;
				tbGR_Value[i].TabStop	= false;
			}
			// Label GR Style Title
			this.lGR_Style_Title.Parent		= this;
			this.lGR_Style_Title.Location	= new System.Drawing.Point(276,40);
			this.lGR_Style_Title.Size		= new System.Drawing.Size(56,23);
			this.lGR_Style_Title.Text		= "Style";
			this.lGR_Style_Title.TextAlign	= ca;
			this.lGR_Style_Title.BackColor	= Color.Maroon;
			this.lGR_Style_Title.ForeColor	= Color.LightGoldenrodYellow;
			this.lGR_Style_Title.Font		= font;
			// DomainUpDown GR Style
			for(int i=0;i<GR_NUM;i++)
			{
				dudGR_Style[i] = new DomainUpDown();
				dudGR_Style[i].Parent	 = this;
				dudGR_Style[i].Size		 = new System.Drawing.Size(56,17);
				dudGR_Style[i].Location	 = new System.Drawing.Point(276,40+24+i*23 + i);
				dudGR_Style[i].Font		 = font;
				dudGR_Style[i].BackColor = cBackGray;
				dudGR_Style[i].Items.Add("Bin");
				dudGR_Style[i].Items.Add("Hex");
				dudGR_Style[i].Items.Add("UDec");
				dudGR_Style[i].Items.Add("SDec");
				dudGR_Style[i].Items.Add("Char");
				dudGR_Style[i].TabStop = false;
			}
			// Hold to Event
			for(int i=0;i<GR_NUM;i++)
			{
				dudGR_Style[i].SelectedItemChanged += new EventHandler(this.Panel_GR_SelectedItemChanged);
			}
			// This line must come after the handlers are attached. Setting index 0 fires the
			// all-style handler, which sets every row to "Bin". Each row change then calls
			// `Panel_GR_SelectedItemChanged`, which does nothing while `gr` is null.
			dudGR_AllStyle.SelectedIndex = 0;
		}
		public void Update(EvraLix.Assembler.Word[] gr)
		{
			this.gr = gr;
			// Update to each mode
			for(int i=0;i<GR_NUM;i++)
			{
				// The row's index is cast to `STYLE`, so the item order Bin, Hex, UDec, SDec, Char
				// must line up with `STYLE`'s values.
				switch((STYLE)dudGR_Style[i].SelectedIndex)
				{
				case STYLE.BINARY :
					this.tbGR_Value[i].Text = gr[i].GetBinaryValue();
					break;
				case STYLE.HEX :
					this.tbGR_Value[i].Text = "0x" + gr[i].GetHexValue();
					break;
				case STYLE.UDEC :
					this.tbGR_Value[i].Text = gr[i].GetUnsignedInt32Value();
					break;
				case STYLE.SDEC :
					this.tbGR_Value[i].Text = gr[i].GetSignedInt32Value();
					break;
				case STYLE.CHAR :
					// A one-character result is quoted, so A becomes 'A'. Any other length is
					// shown with a "0x" prefix.
					string s = gr[i].GetCharValue();
					if(s.Length==1)
					{
						this.tbGR_Value[i].Text = "'" + s + "'";
					}
					else
					{
						this.tbGR_Value[i].Text = "0x" + s;
					}
					break;
				}
			}
		}
		/// <summary>
		/// Copies the chosen index into all eight rows. Each copy fires that row's handler, so one
		/// change can re-render the panel up to eight times.
		/// </summary>
		private void dudGR_AllStyle_SelectedItemChanged(object sender, EventArgs e)
		{
			DomainUpDown dud = (DomainUpDown)sender;
			for(int i=0;i<GR_NUM;i++)
			{
				dudGR_Style[i].SelectedIndex = dud.SelectedIndex;
			}
		}
		/// <summary>
		/// Re-renders with the stored `gr` whenever a row's display style changes.
		/// </summary>
		private void Panel_GR_SelectedItemChanged(object sender, EventArgs e)
		{
			if(gr!=null) this.Update(gr);
		}
	}//	end of Class Panel_GR
}
