/*
 * A Windows Forms user control that edits plain text on a fixed character grid. The text lives in
 * one StringBuilder, lines end in "\r\n", and a tab jumps to column firstLine, then to secondLine,
 * then four columns further. Get_XY turns buffer offsets (editPos for the caret, start and end for
 * the selection) into grid cells, and the mouse handlers turn pixel positions back into offsets;
 * the Up and Down keys reuse that hit-testing by sending synthetic mouse events. OnPaintBackground
 * draws the line-number gutter, selection bands and ruled grid into the bitmap bm, and stores the
 * bands in SelectedRectangles, which the cut, copy and right-click logic later test. Edits made by
 * keys, cut and paste first push a Text_State snapshot onto a 100-entry undo list, and RollBack
 * and RollFored move snapshots between that list and the redo list.
 */
namespace Ray.ProgramingCS
{
	using System;
	using System.Drawing;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Drawing.Drawing2D;

	/// <summary>
	/// EditorControl の概要の説明です。
	/// </summary>
	public partial class EditorControl : System.Windows.Forms.UserControl
	{

		/// <summary>
		/// Tab stops in grid columns, used by Get_XY and the mouse hit-tests: a tab at column 3
		/// jumps to 10, a tab at column 12 jumps to 17, and a tab at column 20 moves to 24.
		/// </summary>
		private const int			firstLine	= 10;							// 最初の仕切りの位置(文字数)
		private const int			secondLine	= 17;							// 二つ目の仕切りの位置(文字数)

		/// <summary>
		/// One grid cell is fontWidth by fontHeight pixels, measured from "W" and rounded up. All
		/// caret, selection and hit-test arithmetic multiplies or divides by these two values, so
		/// they are re-measured whenever the font changes.
		/// </summary>
		private int					fontWidth;									// フォント横サイズ(ずれ含む)
		private int					fontHeight;									// フォント縦サイズ(ずれ含む)

		private System.ComponentModel.Container components = null;				// なんか知らん（いろんなものがはいるやつ）

		private Point				ptCurrent	= Point.Empty;
		private Caret				caret;										// 編集箇所の表示

		/// <summary>
		/// The only store of the text; line breaks are inserted and removed as "\r\n" pairs.
		/// </summary>
		private System.Text.StringBuilder str			= new System.Text.StringBuilder();	// 編集中のテキスト

		/// <summary>
		/// Caret offset into str, from 0 to its length. At a line end it sits before the '\r',
		/// never between '\r' and '\n'.
		/// </summary>
		private   int				editPos			= 0;						// 編集箇所

		/// <summary>
		/// Value is the index of the first visible row; pixel positions add or subtract vs.Value *
		/// fontHeight. Return raises Maximum by one and Backspace over a line break lowers it.
		/// </summary>
		private VScrollBar			vs				= new VScrollBar();			// 垂直スクロールバー
		/// <summary>
		/// Set by a left mouse down or the first Shift+arrow and left true after the button is
		/// released; MouseMove changes the selection only while this is set and the left button is
		/// held.
		/// </summary>
		private bool				bDrag			= false;					// マウスのドラッグ
		/// <summary>
		/// Selection as buffer offsets in either order; equal values mean nothing is selected, so
		/// the initial -1 pair selects nothing.
		/// </summary>
		private int					start			= -1;						// ドラッグ始まり
		private int					end				= -1;						// ドラッグ終わり
		/// <summary>
		/// Rebuilt on every background paint and null when nothing is selected. X includes the
		/// gutter, and Y is measured from the top of the text, not from the top of the view.
		/// </summary>
		private Rectangle[]			selectedRectangles	= null;					// ドラッグで選択されているテキストの矩形
		private Bitmap				bm;											// ダブルバッファリング用

		private ContextMenu			cm;											// Rclickメニュー
		private System.Windows.Forms.MenuItem miCut;							// Rclick Menu:切り取り
		private System.Windows.Forms.MenuItem miCopy;							// Rclick Menu:コピー
		private System.Windows.Forms.MenuItem miPaste;							// Rclick Menu:貼り付け

		/// <summary>
		/// Text_State snapshots, newest last; the oldest is dropped once there are more than 100.
		/// </summary>
		private ArrayList			rollBackString	= new ArrayList();			// RollBackメソッド用
		private ArrayList			rollForedString	= new ArrayList();			// RollFoedメソッド用

		private Pen					penStandard		= new Pen(Brushes.Beige,1);		// 罫線のペンツール
		private Pen					penSplit		= new Pen(Brushes.Brown,2);		
		private Brush				brush			= new SolidBrush(Color.LightCyan);
		private Brush				colBackBrush	= new SolidBrush(Color.White);
		private Brush				colForeBrush	= new SolidBrush(Color.MidnightBlue);
		private Pen					colPen			= new Pen(Color.Black,2);

		public EditorControl()
		{
			InitializeComponent();

			this.SizeChanged += new EventHandler(this.EditorControl_SizeChanged);	// ダブルバッファを使わないとチラツキ大幅だからね
			// bm must exist before the first OnPaintBackground, which draws into it.
			this.EditorControl_SizeChanged(this, EventArgs.Empty);					// InitializeComponent で決まった大きさの分

			base.TabStop	= false;												// TAB不可

			caret			= new Caret(this);

			// スクロールバー初期化
			vs.Parent	= this;
			vs.Dock		= DockStyle.Right;
			vs.Minimum	= 0;
			// With Maximum 0 the view cannot scroll until Return adds rows.
			vs.Maximum	= 0;
			vs.Value	= 0;
			vs.SmallChange = 1;
			vs.LargeChange = 5;
			vs.ValueChanged +=new EventHandler(vs_ValueChanged);
			vs.Cursor		= System.Windows.Forms.Cursors.Arrow;

			// フォントサイズ初期化
			using (Graphics g = this.CreateGraphics()) 
			{
				// Measured here because InitializeComponent sets Font before it attaches the
				// FontChanged handler, so that handler never ran for the initial font.
				fontHeight	= (int)Math.Ceiling(g.MeasureString("W", this.Font).Height);
				fontWidth	= (int)Math.Ceiling(g.MeasureString("W", this.Font).Width);
			}
		}

		/// <summary>
		/// 表示する文字列
		/// </summary>
		public string Text
		{ 
			get
			{
				return str.ToString() ;
			}
			set
			{ 
				// Replaces the buffer only: caret, selection, scroll range and undo lists keep
				// their old values.
				str = new  System.Text.StringBuilder(value);
				this.Invalidate();
			} 
		}
		/// <summary>
		/// ドラッグ選択したときの矩形ぃ
		/// </summary>
		public Rectangle[] SelectedRectangles
		{
			get
			{
				return selectedRectangles ;
			}set
			{
				selectedRectangles = value;
			}
		}
		/// <summary>
		/// Depends on SelectedRectangles, so it reflects the selection as of the last paint.
		/// </summary>
		public bool CanCut
		{
			get
			{
				if(SelectedRectangles != null)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
		}
		/// <summary>
		/// True only when the clipboard holds data that can be read as a string.
		/// </summary>
		public bool CanPaste
		{
			get
			{
				IDataObject d	= Clipboard.GetDataObject();

				if(d != null && d.GetDataPresent(typeof(string)))
				{
					return true;
				}
				else
				{
					return false;
				}
			}
		}
		public bool CanCopy
		{
			get
			{
				if(SelectedRectangles != null)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
		}

		public bool CanRollBack
		{
			get
			{
				if(rollBackString.Count == 0)
				{
					return false;
				}
				else
				{
					return true;
				}
			}
		}
		public bool CanRollFored
		{
			get
			{
				if(rollForedString.Count == 0)
				{
					return false;
				}
				else
				{
					return true;
				}
			}
		}
		/// <summary>
		/// クラスが破棄される際に、Disposeメソッドを呼び出す
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing&&components!=null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region コンポーネント デザイナで生成されたコード 
		private void InitializeComponent()
		{
			this.cm = new ContextMenu();
			this.miCut = new MenuItem();
			this.miCopy = new MenuItem();
			this.miPaste = new MenuItem();
			// 
			// cm
			// 
			this.cm.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
						this.miCut,
						this.miCopy,
						this.miPaste});
			this.cm.Popup += new EventHandler(this.Menu_Popup);
			// 
			// miCut
			// 
			this.miCut.Index = 0;
			this.miCut.Shortcut = Shortcut.CtrlX;
			this.miCut.Text = "切り取り";
			this.miCut.Click += new EventHandler(this.MenuCut_Click);
			// 
			// miCopy
			// 
			this.miCopy.Index = 1;
			this.miCopy.Shortcut = Shortcut.CtrlC;
			this.miCopy.Text = "コピー";
			this.miCopy.Click += new EventHandler(this.MenuCopy_Click);
			// 
			// miPaste
			// 
			this.miPaste.Index = 2;
			this.miPaste.Shortcut = Shortcut.CtrlV;
			this.miPaste.Text = "貼り付け";
			this.miPaste.Click += new EventHandler(this.MenuPaste_Click);
			// 
			// Editor_Control
			// 
			this.BackColor = System.Drawing.Color.White;
			this.ContextMenu = this.cm;
			this.Cursor = System.Windows.Forms.Cursors.IBeam;
			this.Font = new System.Drawing.Font("Courier New", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.Name = "Editor_Control";
			this.Size = new System.Drawing.Size(150, 130);
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Editor_Control_KeyPress);
			this.FontChanged += new EventHandler(this.Editor_Control_FontChanged);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Editor_Control_MouseUp);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.Editor_Control_Paint);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Editor_Control_KeyDown);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Editor_Control_MouseMove);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Editor_Control_MouseDown);

		}
		#endregion
	
		#region 一番大きなやつ・・・
		/// <summary>
		/// Pushes a snapshot taken earlier, so KeyDown can record the state from before the key
		/// changed anything. When the 101st entry arrives, index 0, the oldest, is removed.
		/// </summary>
		private void Pre_Text_Change(Text_State ss)
		{
			rollBackString.Add(ss);

			if(rollBackString.Count > 100)
			{
				rollBackString.RemoveAt(0);
			}


		}

		/// <summary>
		/// Saves the current state as an undo entry.
		/// </summary>
		private void Pre_Text_Change()
		{
			rollBackString.Add(Current_State());
			if(rollBackString.Count > 100)
			{
				rollBackString.RemoveAt(0);
			}
		}

		/// <summary>
		/// The current text, selection, caret and scroll position. The scroll state is held in a
		/// separate, unparented VScrollBar, so later scrolling does not change the saved values.
		/// </summary>
		private Text_State Current_State()
		{
			VScrollBar vs2	= new VScrollBar();
			vs2.Minimum		= vs.Minimum;
			vs2.Maximum		= vs.Maximum;
			vs2.Value		= vs.Value;

			return new Text_State(this.Text,start,end,editPos,vs2);
		}

		/// <summary>
		/// Scans Text from 0 up to pos: '\n' starts a new row at column 0, '\r' takes no cell, a
		/// tab jumps by the tab-stop rule, and every other character takes one cell. For "ab\r\ncd"
		/// and pos 5 the result is column 1, row 1.
		/// </summary>
		private	Point Get_XY(int pos)
		{
			int i	= 0;
			int j	= 0;

			for(int n = 0;n < pos;n++)
			{
				if(Text[n] == '\n')
				{
					i++;
					j	= 0;
				}
				else if(Text[n] == '\r')
				{
					;
				}
				else 
				{
					if(n < Text.Length && Text[n] == '\t')
					{
						if(j < firstLine)
						{
							j	= firstLine;
						}
						else if(firstLine <= j && j < secondLine)
						{
							j	= secondLine;
						}
						else
						{
							j	+=4;
						}
					}
					else
					{
						j	+=1;
					}
				}
			}
			// X is the column and Y is the row, both in grid cells and counted from the top of the
			// text.
			return new Point(j,i);
		}

		/// <summary>
		/// 現在のキャレットのポジションから現在行を取り出す。
		/// ただし、キャレットポジションが0(先頭)だった場合、現在行(0行)+次の行
		/// </summary>
		/// <param name="i"></param>
		/// <returns></returns>
		private	string Get_Column(ref int i)
		{
			// Collects the characters of the caret's line: the builder and i are reset at each
			// '\r' before editPos, so i ends as the count of characters between the line start and
			// the caret. i is only added to or reset, so callers pass 0. Tabs count as one
			// character here.
			System.Text.StringBuilder str	= new System.Text.StringBuilder();

			int n;
			for(n = 0;n < editPos;n++)
			{
				if(this.Text[n] == '\n')
				{
					continue;
				}
				else if(this.Text[n] == '\r')
				{
					str	= new System.Text.StringBuilder();
					i	= 0;
				}
				else
				{
					str.Append(this.Text[n]);
					i	+=1;
				}
			}
			// Completes the line with the characters after the caret, up to but not including its
			// '\r'.
			for(;n < this.Text.Length && this.Text[n] != '\r';n++)
			{
				  str.Append(this.Text[n]);
			}
			return str.ToString();
		}
		#endregion

		#region エディタ操作に関するメソッド
		/// <summary>
		/// Pushes an undo entry, copies the selected range to the clipboard, then removes it from
		/// the buffer. With start 7 and end 3, s is 3 and e is 7, so four characters are removed
		/// and the caret goes to offset 3.
		/// </summary>
		public void Cut()
		{
			Pre_Text_Change();
			Console.WriteLine(start+" : "+end);
			int s 	= Math.Min(start , end);
			int e 	= Math.Max(start , end);
			string str2		= this.Text.Substring(s,e-s);
			Clipboard.SetDataObject(str2,false);

			str.Remove(s,e-s);
			Console.WriteLine(s+" "+e);

			editPos	= s;
			// Equal values collapse the selection.
			start = end = 0;
			base.Invalidate();
		}

		/// <summary>
		/// Inserts clipboard text at the caret and moves the caret to the end of the inserted text.
		/// If the clipboard holds no string, nothing changes.
		/// </summary>
		public void Paste()
		{
			if(!CanPaste)
			{
				return;
			}
			Pre_Text_Change();
			string str2	= (string)Clipboard.GetDataObject().GetData(typeof(string));
			Console.WriteLine(str2);
			// Inserted at the caret; a selected range is not replaced.
			str.Insert(editPos,str2);
			editPos	+=str2.Length;
			start = end = 0;

			base.Invalidate();
		}

		/// <summary>
		/// Leaves the text unchanged and collapses the selection so the next paint clears the
		/// highlight.
		/// </summary>
		public void Copy()
		{
			int s 	= Math.Min(start , end);
			int e 	= Math.Max(start , end);
			string str2		= this.Text.Substring(s,e-s);
			Clipboard.SetDataObject(str2,false);

			start = end = 0;
			base.Invalidate();
		}

		/// <summary>
		/// Undo: keeps the current state on the redo list and restores the newest undo entry's
		/// text, selection, caret and scroll position. Both lists are capped at 100 entries.
		/// </summary>
		public void RollBack()
		{
			if(this.CanRollBack == true)
			{
				Text_State s	= (Text_State)rollBackString[rollBackString.Count - 1];
				rollBackString.RemoveAt(rollBackString.Count - 1);

				rollForedString.Add(Current_State());
				if(rollForedString.Count > 100)
				{
					rollForedString.RemoveAt(0);
				}

				this.str	= new System.Text.StringBuilder(s.Source);
				start		= s.StartPos;
				end			= s.EndPos;
				editPos		= s.EditPos;

				this.vs.Minimum	= s.Scroll.Minimum;
				this.vs.Maximum	= s.Scroll.Maximum;
				this.vs.Value	= s.Scroll.Value;

				this.Invalidate();
			}
		}

		/// <summary>
		/// With empty text the selection is left as it was.
		/// </summary>
		public void AllSelected()
		{
			if(this.Text.Length != 0)
			{
				start	= 0;
				end		= this.Text.Length;
			}
			this.Invalidate();
		}

		/// <summary>
		/// Redo: the mirror of RollBack, keeping the current state on the undo list and restoring
		/// the newest redo entry.
		/// </summary>
		public void RollFored()
		{
			if(this.CanRollFored == true)
			{
				Text_State s	= (Text_State)rollForedString[rollForedString.Count - 1];
				rollForedString.RemoveAt(rollForedString.Count - 1);


				rollBackString.Add(Current_State());
				if(rollBackString.Count > 100)
				{
					rollBackString.RemoveAt(0);
				}

				this.str	= new System.Text.StringBuilder(s.Source);
				start		= s.StartPos;
				end			= s.EndPos;
				editPos		= s.EditPos;

				this.vs.Minimum	= s.Scroll.Minimum;
				this.vs.Maximum	= s.Scroll.Maximum;
				this.vs.Value	= s.Scroll.Value;

				this.Invalidate();
			}
		}

		/// <summary>
		/// pt is in control pixels. Adding the scroll offset puts it in the same top-of-text
		/// coordinates as the stored rectangles, whose edges count as inside. Callers check
		/// SelectedRectangles for null first.
		/// </summary>
		public bool IsInsideSelected(Point pt)
		{
			pt	= new Point(pt.X,pt.Y+vs.Value * fontHeight);
			foreach( Rectangle r in this.SelectedRectangles)
			{
				if(pt.X >= r.X &&
					pt.Y >= r.Y &&
					pt.X <= (r.X + r.Width) &&
					pt.Y <= (r.Y +r.Height))
				{
					return true;
				}
			}
			return false;
		
		}
		#endregion
		#region オーバーライド
		/* ショートカットキー */
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// A shortcut runs its item without the menu's Popup under Mono, so the items are set
			// from the current selection and clipboard first. Their shortcuts all use Ctrl, so other
			// keys do not read the clipboard.
			if((keyData & Keys.Control) == Keys.Control)
			{
				Menu_Popup(this, System.EventArgs.Empty);
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}
		/* 特殊キーのオーバーライド */
		protected override bool ProcessDialogKey(Keys keyData)
		{
			// The listed keys would otherwise move focus or be handled as dialog keys. They are
			// sent to OnKeyDown, and so to Editor_Control_KeyDown, and returning true marks them
			// as handled.
			switch(keyData)
			{
			#region ユーザコントロールが処理したいキー
				case	Keys.Tab:
				case	Keys.Escape:			// ESC						→ FORM						
				case	Keys.Left:				// カーソルキー左			→ 左カーソル
				case	Keys.Up:				// カーソルキー上			→ 上カーソル
				case	Keys.Right:				// カーソルキー右			→ 右カーソル
				case	Keys.Down:				// カーソルキー下			→ 下カーソル
				case	Keys.Shift:				// Shift
				case	Keys.Left|Keys.Shift:	// Shift + カーソルキー左	→ 左へ選択
				case	Keys.Up|Keys.Shift:		// Shift + カーソルキー上	→ 上へ選択
				case	Keys.Right|Keys.Shift:	// Shift + カーソルキー右	→ 右へ選択
				case	Keys.Down|Keys.Shift:	// Shift + カーソルキー下	→ 下へ選択
				case	Keys.Return:			// Enter					→ 改行 
				case	Keys.Control:			// Ctrl
				case	Keys.Return|Keys.Control:	// Ctrl+Enter
					KeyEventArgs keydown = new KeyEventArgs(keyData);
					OnKeyDown(keydown);
					return true;
			#endregion
				default:
					return base.ProcessDialogKey (keyData);
			}
		}
		/* 再描画 */
		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
			// Draws the whole editor into the back buffer bm, not the screen: the line-number
			// gutter, the selection highlight and the ruled grid. bm is created in the SizeChanged
			// handler, which the constructor also runs for the first size.
			using(Graphics g = Graphics.FromImage(bm))
			{
				this.ptCurrent = Point.Empty;

				g.Clear(this.BackColor);

				ArrayList aryList	= new ArrayList();
				// Line numbers use 70% of the editor font, right-aligned against the gutter edge
				// and centred on each row.
				Font fontCol		= new Font(this.Font.FontFamily,this.Font.Size*0.7f);
				StringFormat sfCol	= new StringFormat();
				sfCol.Alignment		= StringAlignment.Far;
				sfCol.LineAlignment	= StringAlignment.Center;
				int textSize		= Texts.Length;

				/* 列数 */
				g.FillRectangle(colBackBrush,0,0,fontWidth*2,this.Height);
				GraphicsState state1 = g.Save();
				g.TranslateTransform(0,-vs.Value * fontHeight);
				// The gutter divider runs one view height past the last row, so it still fills the
				// view when scrolled to the bottom.
				g.DrawLine(colPen,fontWidth*2-2,0,fontWidth*2-2,textSize*fontHeight+this.Height);
				int position1X,position1Y;
				for(int i=0;i<textSize;i++)
				{
					position1X	= fontWidth*2-2;
					position1Y	= i*fontHeight+fontHeight/2;
					// position1Y is in top-of-text coordinates, so numbers outside the visible
					// span are skipped.
					if(position1Y >= vs.Value * fontHeight &&
						position1Y <= vs.Value * fontHeight + Height)
					{
						g.DrawString((i+1).ToString(),fontCol,this.colForeBrush,position1X,position1Y,sfCol);
					}
				}
				g.Restore(state1);

				/* 行 */
				GraphicsState state2 = g.Save();
				// Origin moves past the two-cell gutter and up by the scrolled rows, so cell
				// coordinates from Get_XY can be drawn directly.
				g.TranslateTransform(fontWidth*2,-vs.Value * fontHeight);

				if(start!=end)
				{
					int full		= Math.Min(start, end);
					int last		= Math.Max(start, end);
					Point ptBegin	= Get_XY(full);
					Point ptEnd		= Get_XY(last);
					// The rows the selection spans after its first: for example a selection from
					// row 2 to row 4 draws three bands.
					int diffY		= ptEnd.Y - ptBegin.Y;

					ptBegin			= new Point(ptBegin.X*fontWidth,ptBegin.Y*fontHeight);
					ptEnd			= new Point(ptEnd.X*fontWidth,ptEnd.Y*fontHeight);

					int initX		= 0;
					int finalX		= 0;

					// Each row from the first to the last gets one band. For example, with
					// fontWidth 10, selecting from column 4 of row 2 to column 6 of row 4 draws x
					// 40 to the control's width, then a full row, then x 0 to 60. Within one row
					// the band is the difference between the two columns.
					for(int i = 0;i <= diffY;i++)
					{
						if(i==0)
						{
							initX	= ptBegin.X;
						}
						else
						{
							initX	= 0;
						}
						if(i==diffY)
						{
							finalX	= ptEnd.X - initX;
						}
						else
						{
							finalX	= this.Width-initX;
						}
						// The stored rectangle adds the gutter width itself because the Graphics
						// transform does not apply to stored values; its Y stays unscrolled.
						aryList.Add(new Rectangle(initX+fontWidth*2,ptBegin.Y+fontHeight*i,finalX,fontHeight));
						g.FillRectangle(brush,initX,ptBegin.Y+fontHeight*i,finalX,fontHeight);
					}
				}
				// null here is what CanCut and CanCopy read as "no selection".
				if(aryList.Count != 0)
				{
					this.SelectedRectangles	= (Rectangle[])aryList.ToArray(typeof(Rectangle));
				}
				else
				{
					this.SelectedRectangles	= null;
				}
				g.Restore(state2);

				/* 行列の間の仕切りぃ */
				g.TranslateTransform(fontWidth*2,0);
				int count	= 1;

				for(int i = fontHeight;i < this.Size.Height;i+=fontHeight)
				{
					g.DrawLine(this.penStandard,0,i,this.Width,i);
				}
				// count is the column boundary being drawn: at count c the line sits at x = c *
				// fontWidth, the left edge of column c, so the tab-stop lines match the columns
				// Get_XY produces.
				for(int i = fontWidth;i < this.Width;i+=fontWidth)
				{
					// The firstLine and secondLine columns, the tab stops, get the thick pen.
					if(count == firstLine)
					{
						g.DrawLine(this.penSplit,i,0,i,this.Height);
					}
					else if(count == secondLine)
					{
						g.DrawLine(this.penSplit,i,0,i,this.Height);
					}
					else
					{
						g.DrawLine(this.penStandard,i,0,i,this.Height);
					}
					count++;
				}
				fontCol.Dispose();
				sfCol.Dispose();
			}
		}

		/* ロールしたらこういうことするんだよぉん */
		protected override void OnMouseWheel(MouseEventArgs e)
		{
			caret.Hide();
			try
			{
				// A negative Delta scrolls down one row and a positive Delta scrolls up one row.
				// At either end of the range, setting Value throws ArgumentOutOfRangeException,
				// and the empty catch leaves the view where it is.
				if(e.Delta < 0)
				{
					vs.Value	= vs.Value + 1;									// 上にロール
				}
				else if(e.Delta > 0)
				{
					vs.Value	= vs.Value - 1;									// 下にロール
				}
			}
			catch
			{
			}
		}
		#endregion
		/* スクロールバー動かしたら再描画 */
		private void vs_ValueChanged(object sender, System.EventArgs e)
		{
			// Every visible row moves, so the whole control is repainted.
			this.Invalidate();
		}

		#region Rclickメニュー
		/* 右クリックメニュー */
		private void Menu_Popup(object sender, System.EventArgs e)
		{
			// Indexes 0 to 2 are cut, copy and paste, in the order InitializeComponent added them.
			this.cm.MenuItems[0].Enabled	= this.CanCut;
			this.cm.MenuItems[1].Enabled	= this.CanCopy;
			this.cm.MenuItems[2].Enabled	= this.CanPaste;
		}

		private void MenuCut_Click(object sender, System.EventArgs e)
		{
			Cut();
		}
		private void MenuCopy_Click(object sender, System.EventArgs e)
		{
			Copy();
		}
		private void MenuPaste_Click(object sender, System.EventArgs e)
		{
			Paste();
		}
		#endregion

		/* ユーザーコントロールのサイズ変更->ダブルバッファサイズ変更 */
		private void EditorControl_SizeChanged(object sender, System.EventArgs e)
		{
			// A zero width or height makes the Bitmap constructor throw; the empty catch then
			// keeps the previous buffer.
			try
			{
				if (this.bm == null)
				{
					this.bm = new Bitmap(this.Width, this.Height);
				}
				else
				{
					Bitmap old	= this.bm;
					// Bitmap(Image, width, height) scales the old content into a bitmap of the new
					// size; the old one is disposed only after that copy.
					this.bm = new Bitmap(old, this.Width, this.Height);
					old.Dispose();
				}
			}
			catch
			{
			}
		}

		/* フォントが変更されたら->サイズ計算->キャレットの再設定 */
		private void Editor_Control_FontChanged(object sender, System.EventArgs e)
		{
			using(Graphics g = this.CreateGraphics())
			{
				// Re-measures the cell so the grid, hit-tests and caret follow the new font.
				this.fontWidth	= (int)Math.Ceiling(g.MeasureString("W", this.Font).Width);
				this.fontHeight	= (int)Math.Ceiling(g.MeasureString("W", this.Font).Height);
			}
			{
				// A replacement caret three pixels wide and one row tall, placed where the old one
				// was.
				Caret caret		= new Caret(this);
				caret.Size		= new Size(3, fontHeight);
				caret.Position	= this.caret.Position;
				this.caret		= caret;

				this.Invalidate();
			}
		}

		/* キー入力 */
		private void Editor_Control_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Snapshot of the state before the key is handled. It is pushed after the switch only
			// if the text changed, so caret moves add no undo entries.
			VScrollBar vs2	= new VScrollBar();
			vs2.Minimum		= this.vs.Minimum;
			vs2.Maximum		= this.vs.Maximum;
			vs2.Value		= this.vs.Value;

			Text_State ss	= new Text_State(this.Text,start,end,editPos,vs2);


			/*	e.Modifiers は常に KeyDownの時、None(拡張キー押されない) */
			Keys	key		= ModifierKeys;

			// Set when a visible selection is dropped, which needs a full repaint to clear its
			// highlight. Otherwise only rect is repainted.
			bool	bFlag	= false;									// 再描画しないでおこう
			Point ptBegin;
			Rectangle rect	= System.Drawing.Rectangle.Empty;		// 再描画範囲指定用

			switch(e.KeyData)
			{
				#region Delete
				// Delete removes the selection if there is one; otherwise it removes the character
				// after the caret.
				case	Keys.Delete	:

					if (start != end) 
					{
						bFlag = true;
					}
					else 
					{
						bDrag = false;
						start = end = editPos;
					}

					// At the end of the text, indexing Text[editPos] throws and the empty catch
					// makes the key do nothing.
					try
					{
						if(start != end)
						{
							// Cut pushes its own undo entry; it is removed because ss is pushed
							// below.
							Cut();
							rollBackString.RemoveAt(rollBackString.Count - 1);	// Cut が積んだ分は、下で積む ss と同じ
						}
						else if(this.Text[editPos]=='\r')
						{
							// The caret is before a "\r\n", so both characters go. Rows below move
							// up, so the repaint runs from this row to the bottom.
							str.Remove(editPos,2);
							ptBegin	= Get_XY(editPos);
							ptBegin	= new Point(ptBegin.X,ptBegin.Y - vs.Value);
							rect	= new System.Drawing.Rectangle(
								0,
								ptBegin.Y * fontHeight,
								base.Width,
								base.Height-ptBegin.Y * fontHeight);
						}
						else
						{
							// Only the rest of this row shifts left, so only that part of the row
							// is repainted.
							str.Remove(editPos, 1);
							ptBegin	= Get_XY(editPos);
							ptBegin	= new Point(ptBegin.X,ptBegin.Y - vs.Value);
							rect	= new System.Drawing.Rectangle(
								ptBegin.X * fontWidth,
								ptBegin.Y * fontHeight,
								base.Width-(ptBegin.X-1)*fontWidth,
								fontHeight);
						}
					}
					catch
					{
					}
					break;
				#endregion

				#region カーソルKey
				case	Keys.Right	:
					if(start!=end)
					{
						bFlag	= true;
					}
					bDrag	= false;
					start	= end = editPos;
					int j2 = 0;
					Get_Column(ref j2);
					try
					{
						// A "\r\n" pair is crossed in one step; at the end of the text the caret
						// stays put.
						if(Text.Length>=editPos+2 && Text[editPos]=='\r')
						{
							editPos	+=2;
						}
						else if(this.Text.Length > editPos)
						{
							editPos	+=1;
						}
						ptBegin	= Get_XY(editPos);
						ptBegin	= new Point(ptBegin.X,ptBegin.Y - vs.Value);
						rect	= new System.Drawing.Rectangle(
							0,
							ptBegin.Y*fontHeight,
							Width,
							fontHeight);
					}
					catch
					{
					}
					break;
				// The first Shift+Right anchors start at the caret; later presses move only end,
				// which follows the caret.
				case	Keys.Right	| Keys.Shift:
					if(!bDrag)
					{
						start = end	= editPos;
						bDrag		= true;
					}
					int j3 = 0;
					Get_Column(ref j3);
					try
					{
						if(Text.Length>=editPos+2 && Text[editPos]=='\r')
						{
							editPos	+=2;
							ptBegin	= Get_XY(editPos);
							ptBegin	= new Point(ptBegin.X,ptBegin.Y - vs.Value);
							// Crossing a line break changes two rows, so both are repainted.
							rect	= new System.Drawing.Rectangle(
								0,
								(ptBegin.Y-1)*fontHeight,
								Width,
								fontHeight*2);
						}
						else if(this.Text.Length > editPos)
						{
							editPos	+=1;
							ptBegin	= Get_XY(editPos);
							ptBegin	= new Point(ptBegin.X,ptBegin.Y - vs.Value);
							rect	= new System.Drawing.Rectangle(
								0,
								ptBegin.Y*fontHeight,
								Width,
								fontHeight);
						}
						end		= editPos;
					}
					catch
					{
					}
					break;
				case	Keys.Left	:
					if(start!=end)
					{
						bFlag	= true;
					}
					bDrag	= false;
					start	= end = editPos;
					int j4 = 0;
					Get_Column(ref j4);
					// If the previous character is the '\n' of a pair, both characters are stepped
					// over; at offset 0 the caret stays.
					if(0 <= editPos-2 && Text[editPos-1] == '\n')
					{
						editPos	-=2;
					}
					else if( 0 <= editPos-1)
					{
						editPos	-=1;
					}
					ptBegin	= Get_XY(editPos);
					ptBegin	= new Point(ptBegin.X,ptBegin.Y - vs.Value);
					rect	= new System.Drawing.Rectangle(
						0,
						ptBegin.Y*fontHeight,
						Width,
						fontHeight);
					break;
				// Same anchoring as Shift+Right, moving end leftward.
				case	Keys.Left	| Keys.Shift:
					if(!bDrag)
					{
						start = end	= editPos;
						bDrag		= true;
					}
					
					int j5 = 0;
					Get_Column(ref j5);
					if(0 <= editPos-2 && Text[editPos-1] == '\n')
					{
						editPos	-=2;
					}
					else if( 0 <= editPos-1)
					{
						editPos	-=1;
					}
					end		= editPos;
					ptBegin		= Get_XY(editPos);
					ptBegin	= new Point(ptBegin.X,ptBegin.Y - vs.Value);
					rect	= new System.Drawing.Rectangle(
						0,
						ptBegin.Y*fontHeight,
						Width,
						fontHeight);
					break;
				case	Keys.Up		:
					if(start!=end)
					{
						bFlag	= true;
					}
					bDrag	= false;
					start	= end = editPos;
					ptBegin	= Get_XY(editPos);
					ptBegin	= new Point(ptBegin.X,ptBegin.Y);

					// Target row as a visible row index: with the caret on row 5 and vs.Value 3,
					// j6 is 1. A target above the first visible row makes the key do nothing.
					int j6	= ptBegin.Y - 1  - vs.Value;
					if(j6 < 0)
					{
						break;
					}
					else
					{
						j6		*= fontHeight;
					}
					// A synthetic left click at the caret's column (plus two cells for the gutter)
					// on the target row. MouseDown maps it back to a buffer offset, snapping to
					// tab stops and line ends, and also collapses the selection and sets bDrag.
					MouseEventArgs mp1	= new MouseEventArgs(MouseButtons.Left,1,(ptBegin.X+2)*fontWidth,j6,0);
					Editor_Control_MouseDown(this,mp1);

					ptBegin	= Get_XY(editPos);
					ptBegin	= new Point(ptBegin.X,ptBegin.Y - vs.Value);
					rect	= new System.Drawing.Rectangle(
						0,
						(ptBegin.Y-1)*fontHeight,
						Width,
						FontHeight*2);
					break;
				case	Keys.Up		| Keys.Shift:
					if(!bDrag)
					{
						bDrag		= true;
					}
					// Extends the selection by faking a left-button drag to one fontHeight above
					// caret.Position; MouseMove then moves end and the caret.
					MouseEventArgs mp4	= new MouseEventArgs(MouseButtons.Left,1,caret.Position.X,caret.Position.Y-fontHeight,0);
					Editor_Control_MouseMove(this,mp4);
					break;
				case	Keys.Down	:
					if(start!=end)
					{
						bFlag	= true;
					}
					bDrag	= false;
					start	= end = editPos;
					ptBegin	= Get_XY(editPos);
					ptBegin	= new Point(ptBegin.X,ptBegin.Y - vs.Value);

					// Visible row below the caret, compared with the number of rows in Texts; at
					// or past that count the key does nothing.
					int j7	= ptBegin.Y + 1;
					if(j7 >= Texts.Length)
					{
						break;
					}
					else
					{
						j7	*= fontHeight;
					}
					MouseEventArgs mp2	= new MouseEventArgs(MouseButtons.Left,1,(ptBegin.X+2)*fontWidth,j7,0);
					Editor_Control_MouseDown(this,mp2);
					if(e.Modifiers == Keys.Shift)
					{
						end		= editPos;
					}
					else
					{
						start = end	= editPos;
					}

					ptBegin	= Get_XY(editPos);
					ptBegin	= new Point(ptBegin.X,ptBegin.Y - vs.Value);
					rect	= new System.Drawing.Rectangle(
						0,
						ptBegin.Y*fontHeight,
						Width,
						FontHeight*2);
					break;
				case	Keys.Down	| Keys.Shift:
					if(!bDrag)
					{
						bDrag		= true;
					}
					MouseEventArgs mp3	= new MouseEventArgs(MouseButtons.Left,1,caret.Position.X,caret.Position.Y+fontHeight,0);
					Editor_Control_MouseMove(this,mp3);
					break;
				#endregion

				// Backspace removes the selection if there is one, otherwise the character before
				// the caret.
				case	Keys.Back	:
					if(start != end)
					{
						bFlag = true;
					}
					else 
					{
						bDrag = false;
						start = end = editPos;
					}
					// At offset 0, Text[editPos-1] throws and the empty catch makes the key do
					// nothing.
					try
					{
						if(start != end)
						{
							Cut();
							rollBackString.RemoveAt(rollBackString.Count - 1);	// Cut が積んだ分は、下で積む ss と同じ
							start = end = editPos;
						}
						else if(Text[editPos-1] == '\n')
						{
							// The previous character ends a "\r\n" pair, so both are removed and
							// the scroll range shrinks by the one row that disappeared.
							vs.Maximum--;
							str.Remove(editPos-2,2);
							editPos	-=2;
							ptBegin		= Get_XY(editPos);
							ptBegin	= new Point(ptBegin.X,ptBegin.Y - vs.Value);
							rect	= new System.Drawing.Rectangle(
								0,
								ptBegin.Y * fontHeight,
								Width,
								this.Height-ptBegin.Y * fontHeight);
						}
						else
						{
							str.Remove(editPos-1, 1);
							editPos	-=1;
							ptBegin	= Get_XY(editPos);
							ptBegin	= new Point(ptBegin.X,ptBegin.Y - vs.Value);
							rect	= new System.Drawing.Rectangle(
								ptBegin.X * fontWidth,
								ptBegin.Y * fontHeight,
								Width-ptBegin.X*fontWidth,
								fontHeight);
						}
					}
					catch
					{
					}
					break;
				// Return replaces any selection with a line break.
				case	Keys.Return	:
					if(start != end)
					{
						bFlag = true;
					}
					else 
					{
						bDrag = false;
						start = end = editPos;
					}
					if(start != end)
					{
						Cut();
						rollBackString.RemoveAt(rollBackString.Count - 1);	// Cut が積んだ分は、下で積む ss と同じ
						start = end = editPos;
					}
					ptBegin	= Get_XY(editPos);
					ptBegin	= new Point(ptBegin.X,ptBegin.Y - vs.Value);
					// The repaint area is taken before the insert: from the caret's row to the
					// bottom, since every row below moves down.
					rect	= new System.Drawing.Rectangle(
						0,
						ptBegin.Y*fontHeight,
						Width,
						this.Height-ptBegin.Y*fontHeight);

					str.Insert(editPos,"\r\n");
					editPos		+=2;
					// One more row exists, so the scroll range grows by one.
					vs.Maximum++;
					break;
				case	Keys.Tab	:
					if(start!=end)
					{
						bFlag	= true;
					}
					bDrag	= false;
					start	= end = editPos;
					// The tab is inserted only here: KeyPress ignores '\t'.
					str.Insert(editPos,"\t");
					editPos		++;
					ptBegin	= Get_XY(editPos);
					ptBegin	= new Point(ptBegin.X,ptBegin.Y - vs.Value);
					rect	= new System.Drawing.Rectangle(
						0,
						ptBegin.Y*fontHeight,
						Width,
						FontHeight);
					break;
				case	Keys.Escape	:
					if(start!=end)
					{
						bFlag	= true;
					}
					bDrag	= false;
					start	= end = editPos;
					break;
				default		:
					// Other keys drop the selection, except with Ctrl held, so Ctrl+X and Ctrl+C
					// still see it. Printable characters are inserted in KeyPress.
					if(start!=end && e.Modifiers != Keys.Control)
					{
						bFlag	= true;
						bDrag	= false;
						start	= end = editPos;
					}
					else
					{
						bFlag	= false;
					}
					break;
			}
			// A changed text means the key edited the buffer, so the state from before the key
			// becomes the undo entry.
			if(!this.Text.Equals(ss.Source))
			{
				this.Pre_Text_Change(ss);
			}

			if(bFlag)
			{
				this.Invalidate(new Rectangle(0,0,Width,Height));
			}
			else
			{
				if(!rect.Equals(Rectangle.Empty))
				{
					this.Invalidate(rect);
				}
			}
		}
		
		/* 文字入力 */
		private void Editor_Control_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{

			Rectangle	rect	= System.Drawing.Rectangle.Empty;

			switch(e.KeyChar)
			{
				// Backspace and Tab are already handled in KeyDown.
				case '\b':								// BS
				case '\t':								// TAB
					break;
				default:
					// Control characters are never inserted.
					if(!Char.IsControl(e.KeyChar))
					{
						this.Pre_Text_Change();
						Point point = Get_XY(editPos);

						// Finds the offset within the line of its last character, not counting its
						// line break. When typing after it, only one cell needs a repaint;
						// otherwise the rest of the line is repainted.
						int lastOffset	= Texts[point.Y].Length-1;
						// For a row "ab\r\n", lastOffset goes from 3 to 2 to 1.
						if(Texts[point.Y].Length - 1 >= 0 && Texts[point.Y][Texts[point.Y].Length - 1] == '\n' )
						{
							lastOffset--;
						}
						if(Texts[point.Y].Length - 2 >= 0 && Texts[point.Y][Texts[point.Y].Length - 2] == '\r' )
						{
							lastOffset--;
						}
						// Offset where the caret's line starts, used to compare the caret's place
						// in the line with lastOffset. For a caret at line offset 2 in "ab\r\n", 1
						// < 2, so only one cell is repainted.
						int lineStart	= this.Text.LastIndexOf('\n', Math.Max(editPos - 1, 0)) + 1;
						if(lastOffset < editPos - lineStart)
						{
							// X adds two cells for the gutter, and Y subtracts the scrolled rows.
							rect	= new Rectangle((point.X+2)*fontWidth,(point.Y-vs.Value)*fontHeight,fontWidth,fontHeight);
						}
						else
						{
							rect	= new Rectangle((point.X+2)*fontWidth,(point.Y-vs.Value)*fontHeight,Width-point.X*fontWidth,fontHeight);
						}

						str.Insert(editPos,e.KeyChar);
						editPos++;
					}
				break;
			}
			if(!(rect.Equals(Rectangle.Empty)))
			{
				this.Invalidate(rect);
			}
		}

		/* マウスダウン */
		private void Editor_Control_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			for(int n=0;n < this.rollBackString.Count;n++)
			{
				Text_State s	= (Text_State)this.rollBackString[n];
			}

			int j;
			int i;

			if(e.Button == MouseButtons.Left)
			{
				// The column is rounded to the nearest cell boundary. With fontWidth 12, e.X 54
				// gives 30 pixels past the gutter: 30/12 is 2, and remainder 6 is not more than 6,
				// so the column is 2. e.X 55 has remainder 7, giving column 3.
				j		= (e.X - fontWidth*2)/fontWidth;
				if(((e.X - fontWidth*2) % fontWidth) > fontWidth/2)
				{
					j++;
				}

				if(j < 0)
				{
					j	= 0;
				}
				// Visible row index plus the scrolled rows gives the row in the text.
				i		= e.Y/fontHeight;

				i +=vs.Value;
				if(Texts.Length > i)
				{
					int j2	= 0;
					int k;
					// Walks the row's characters, advancing j2 by the same column rules as Get_XY,
					// until reaching or passing the clicked column; k ends one past the last
					// character walked.
					for(k = 0;k < this.Texts[i].Length && j2 < j;k++)
					{
						if(this.Texts[i][k] == '\t')
						{
							if(j2 < firstLine)
							{
								j2	= firstLine;
							}
							else if(firstLine <= j2 && j2 < secondLine)
							{
								j2	= secondLine;
							}
							else
							{
								j2	+=4;
							}
						}
						else if(this.Texts[i][k] != '\r' && this.Texts[i][k] != '\n')
						{
							j2++;
						}
					}
					// k2 sums the lengths of the rows before row i, giving the buffer offset where
					// row i starts.
					int k2 = 0;
					for(int l = 0;l < i;l++)
					{
						k2	+= this.Texts[l].Length;
					}

					if(j2 >= j)
					{
						// A click that lands inside a tab's span puts the caret before the tab.
						// For row "a\tb", column 5 gives offset 1 (j2 jumped to 10), while column
						// 10 gives offset 2.
						if(j2 != j && this.Texts[i][k-1] == '\t')
						{
							editPos	= k + k2-1;
						}
						else
						{
							editPos	= k + k2;
						}
						Console.WriteLine("A" + editPos);
					}
					else
					{
						Console.WriteLine("B");
						// The click is past the end of the row: the caret goes to the line end,
						// before its "\r\n". For row "ab\r\n" that is row offset 2.
						int k3	= 0;
						if(Texts[i].Length != 0 && this.Texts[i][Texts[i].Length-1] == '\n')
						{
							k3	=	2;
						}
						else
						{
							k3	=	0;
						}
						editPos		= k2+this.Texts[i].Length-k3;
					}
				}
				else
				{
					// A click below the last row puts the caret at the end of the text.
					editPos	= this.Text.Length;
				}
			}

			if(e.Button == MouseButtons.Left)
			{
				Console.WriteLine("Left");
				Console.WriteLine(this.start + " * " + this.end + " = " + this.bDrag);
				// With no visible selection, only a small area is repainted; otherwise the whole
				// control is repainted to erase the old highlight. Either way, a new drag starts
				// at the caret.
				if(this.start == this.end && !this.bDrag)
				{
					Console.WriteLine("if");
					Point pt		= Get_XY(editPos);
					pt		= new Point(pt.X,pt.Y-vs.Value);
					Rectangle rect	= new System.Drawing.Rectangle(0,pt.Y*fontHeight,fontWidth,fontHeight);
					start = end = editPos;
					bDrag	= true;
					this.Invalidate(rect);
				}
				else
				{
					Console.WriteLine("else");
					start = end = editPos;
					bDrag	= true;
					this.Invalidate();
				}
			}
			else
			{
				// Other buttons only change the selection when the click is outside it, so a right
				// click on a selection keeps it for the context menu. editPos is not moved here.
				if(SelectedRectangles == null || (IsInsideSelected(new Point(e.X,e.Y))==false))
				{
					start	= end	= editPos;
					bDrag	= false;
					this.Invalidate();
				}
			}
		}

		/* マウスがムーブしたら */
		private void Editor_Control_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// bDrag alone stays true after release, so the left-button test is what keeps plain
			// pointer moves from changing the selection.
			if(bDrag)
			{
				int oldEnd		= this.end;
				int i = 0,j=0;
				if(e.Button == MouseButtons.Left)
				{
					Point pt	= new Point(e.X-fontWidth*2,e.Y);

					int x;
					// Pointer positions are clamped to the text area, so dragging past an edge
					// selects up to that edge.
					if(pt.X < 0)
					{
						x	= 0;
					}
					else if(pt.X > this.Width - fontWidth*2)
					{
						x	= this.Width - fontWidth*2;
					}
					else
					{
						x	= pt.X;
					}

					j = (x)/fontWidth;
					if(((x) % fontWidth) > fontWidth/2)
					{
						j++;
					}


					int y;
					if(pt.Y < 0)
					{
						y	= 0;
					}
					else if(pt.Y > this.Height)
					{
						y	= this.Height;
					}
					else
					{
						y	= pt.Y;
					}

					i = y/fontHeight;
 
					i +=vs.Value;

					if(Texts.Length > i)
					{
						int j2	= 0;
						int k;
						for(k = 0;k < this.Texts[i].Length && j2 < j;k++)
						{
							if(this.Texts[i][k] == '\t')
							{
								if(j2 < firstLine)
								{
									j2	= firstLine;
								}
								else if(firstLine <= j2 && j2 < secondLine)
								{
									j2	= secondLine;
								}
								else
								{
									j2	+=4;
								}
							}
							else if(this.Texts[i][k] != '\r' && this.Texts[i][k] != '\n')
							{
								j2	++;
							}
						}
						int k2 = 0;
						for(int l = 0;l < i;l++)
						{
							k2	+= this.Texts[l].Length;
						}

						if(j2 >= j)
						{
							if(j2 != j && this.Texts[i][k-1] == '\t')
							{
								end	= k + k2-1;
							}
							else
							{
								end	= k + k2;
							}
						}
						else
						{
							int k3	= 0;
							if(Texts[i].Length != 0 && this.Texts[i][Texts[i].Length-1] == '\n')
							{
								k3	= 2;
							}
							else
							{
								k3	= 0;
							}
							end		= k2 + this.Texts[i].Length - k3;
						}
					}
					else
					{
						end	= this.Text.Length;
					}
				}

				// The caret follows the moving end of the selection; the control is repainted only
				// when that end actually moved.
				if(oldEnd != end)
				{
					editPos	= end;
					this.Invalidate();
				}
			}
		}

		/* マウスを離したら */
		private void Editor_Control_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			Point pt		= new Point(e.X-fontWidth*2,e.Y + vs.Value*fontHeight);

			if(e.Button == MouseButtons.Left)
			{
				// A left release without a drag in progress collapses the selection at the caret.
				if(bDrag == false)
				{
					bDrag	= false;
					start = end = editPos;
				}
			}

			if(e.Button == MouseButtons.Right)
			{
				// A right release outside the selection clears it.
				if(SelectedRectangles == null || (IsInsideSelected(new Point(e.X,e.Y))==false))
				{
					start	= end	= 0;
				}
			}
		}

		/// <summary>
		/// 元に戻す・やり直し用のテキストの状態
		/// </summary>
		private class Text_State
		{
			/// <summary>
			/// Values are set once by the constructor and exposed through getters only. vs is the
			/// separate VScrollBar built by Current_State or KeyDown to hold the scroll state.
			/// </summary>
			private string		source;										// テキスト
			private int			start;										// ドラッグ始まり
			private int			end;										// ドラッグ終わり
			private int			pos;										// 編集箇所
			private VScrollBar	vs;											// スクロールバーの状態

			public Text_State(string s,int start,int end,int pos,VScrollBar vs)
			{
				source		= s;
				this.start	= start;
				this.end	= end;
				this.pos	= pos;
				this.vs		= vs;
			}

			public string Source
			{
				get
				{
					return source;
				}
			}
			public int StartPos
			{
				get
				{
					return start;
				}
			}
			public int EndPos
			{
				get
				{
					return end;
				}
			}
			public int EditPos
			{
				get
				{
					return pos;
				}
			}
			public VScrollBar Scroll
			{
				get
				{
					return vs;
				}
			}
		}
	}
}
