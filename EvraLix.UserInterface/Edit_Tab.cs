/********************************************************************
																	*
たぶ。															    *
																	*
																	*
********************************************************************/

using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
using Ray.ProgramingCS;
using EvraLix.Assembler;

namespace EvraLix.UserInterface
{
	/// <summary>
	/// Edit_Tab の概要の説明です。
	/// </summary>
	internal class Edit_Tab : TabPage
	{
		// 現在編集しているファイル
		private string filename = "";
		// フォントの設定
		private Font font = new System.Drawing.Font("Courier New", 12);
		// 分割線
		private Splitter split = new Splitter();
		// エラー表示
		private RichTextBox tbMsg = new RichTextBox();
		// 編集部分
		private EditorControl panel = new EditorControl();
		// ファイルかわった　セットされたときだけ更新
		private string preStr = "";
		// 実行してよろしいかフラグ
		private Boolean bCanExecute = false;
		// 親コントロール
		private Control parent = null;
		// 実行時の文字列
		private string beforeStr = "";



		/// <summary>
		/// Edit_Tab の新しいインスタンスを初期化します。
		/// </summary>
		public Edit_Tab(Control parent)
		{
			// フォーカスが当たったとき、編集部分にフォーカスを当てる
			this.GotFocus += new EventHandler(Edit_Tab_GotFocus);
			// サイズが変わったとき
			this.SizeChanged += new EventHandler(Edit_Tab_SizeChanged);

			// The parent is kept because the editor height is taken from the parent's height, not
			// this tab's, both here and on every resize.
			this.parent = parent;

			//親画面の設定
			tbMsg.Parent = this;
			tbMsg.Dock = DockStyle.Bottom;
			tbMsg.BackColor = Color.AliceBlue;
			tbMsg.BorderStyle = BorderStyle.None;
			tbMsg.ReadOnly = true;
			tbMsg.TabStop = false;
			// The message box starts at its default height; Show_Msg and Show_Err grow it when
			// they first show text.
			tbMsg.Font = new Font(tbMsg.Font.Name, 12);

			// 分割線の設定
			split.Dock = DockStyle.Top;
			split.Parent = this;
			split.BackColor = Color.MidnightBlue;
			split.BorderStyle = BorderStyle.FixedSingle;
			split.Size = new Size(this.Width, 8);

			// 編集部分の設定
			panel.Parent = this;
			panel.Dock = DockStyle.Top;
			panel.TabStop = true;
			panel.TabIndex = 0;
			// Integer arithmetic gives five eighths of the parent's height; for example, a parent
			// 600 pixels high gives 3000/8 = 375.
			panel.Height = parent.Height*5/8;
	

			// The timer is only held by this local variable, and it recomputes bCanExecute every
			// 100 ms from the snapshot that CanExecute stores.
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			timer.Interval = 100;
			timer.Tick += new System.EventHandler(this.timer_Tick);

			timer.Start();
		}

		public Edit_Tab(string filename, Control parent) : this(parent)
		{
			this.filename = filename;

			// The loaded text becomes the baseline in preStr, so Edit is false right after a file
			// is opened.
			using( System.IO.StreamReader reader = new System.IO.StreamReader(filename) )
			{
				panel.Text = reader.ReadToEnd();
				preStr = panel.Text;
			}

		}

		// 親のコントロールを返す
		public Control Parent_Control { get { return parent; } }


		// フォントの設定
		public override System.Drawing.Font Font
		{
			get { return font; }
			set
			{
				font = value;
				panel.Font = value;
			}
		}

		// 変更をしたかどうかのフラグ
		public bool Edit
		{
			get
			{
				// The text is compared with the last baseline, so undoing edits back to identical
				// text also makes this false.
				return (panel.Text != preStr) ? true : false;
			}
		}

		public bool CanExecute
		{
			get { return bCanExecute; }
			set
			{
				if(value)
				{
					// Snapshot of the text the check in timer_Tick compares against; setting false
					// clears it, so the next tick keeps the flag off.
					beforeStr = panel.Text;
				}
				else
				{
					beforeStr = "";
				}
				// A true value lasts only while the text matches the snapshot, because the next
				// tick recomputes the flag.
				bCanExecute = value;
			}
		}

		//　編集部分の文章
		public new string Text
		{
			get { return panel.Text; }
			set { panel.Text = value; }
		}


		// 編集しているファイルの名前
		public String FileName
		{
			get { return filename; }
			set
			{
				filename = value;
				// The tab caption shows only the file name, while filename keeps the full path.
				base.Text = System.IO.Path.GetFileName(value);
			}
		}

		// CanCut プロパティ : 切り取りができるかどうか.
		public bool CanCut{ get{ return panel.CanCut; }  }

		// CanPaste プロパティ : 貼り付けられるかどうか.
		public bool CanPaste{ get{ return panel.CanPaste; } }

		// CanCopy プロパティ : コピーできるかどうか.
		public bool CanCopy{ get{ return panel.CanCopy; }  }

		// CanRollBack プロパティ : 戻すことができるかどうか.
		public bool CanRollBack{ get{ return panel.CanRollBack; } }

		// CanRollFored プロパティ : やり直すことができるかどうか.
		public bool CanRollFored{ get{ return panel.CanRollFored; } }


		// 色の設定
		public new System.Drawing.Color BackColor
		{
			get{ return panel.BackColor; }
			set{ panel.BackColor = value; }
		}

		public new System.Drawing.Color ForeColor
		{
			get{ return panel.ForeColor; }
			set{ panel.ForeColor = value; }
		}

		public void Cut(){ panel.Cut(); }
		public void Paste(){ panel.Paste(); }
		public void Copy(){ panel.Copy(); }

		public void RollBack(){ panel.RollBack(); }
		public void RollFored(){ panel.RollFored(); }
		public void AllSelected(){ panel.AllSelected(); }

		/// <summary>
		/// Call this after the text is saved so that Edit compares against the saved content.
		/// </summary>
		public void StrUpdate(){ preStr = panel.Text; }

		/*
		 * メッセージ表示
		 * */
		public void Show_Msg(string str)
		{
			// The box only grows, to a fifth of the tab height, and never shrinks; for example, a
			// 500-pixel tab gives a box at least 100 pixels high.
			if(tbMsg.Size.Height < this.Size.Height/5)
			{
				tbMsg.Size = new Size(tbMsg.Size.Width, this.Size.Height / 5);
			}

			tbMsg.Text = str;
		}

		public void Show_Err(ArrayList list)
		{
			if(tbMsg.Size.Height < this.Size.Height/5)
			{
				tbMsg.Size = new Size(tbMsg.Size.Width, this.Size.Height / 5);
			}

			tbMsg.Text = "";

			// The list is scanned twice, first for syntax errors and then for link errors, so each
			// kind is grouped under its own heading.
			int counter = 0;
			System.Text.StringBuilder builder = new System.Text.StringBuilder();
			builder.Append("アセンブルエラー\r\n");
			
			// Assembler Error
			for(int i = 0; i < list.Count; i++)
			{
				if(list[i] is SyntaxException)
				{
					// The line number is right-aligned in 3 characters and the instruction in 7,
					// so that messages line up in columns.
					builder.AppendFormat("{0,3} [{1,7}] : {2}\r\n",
											((SyntaxException)list[i]).Line,
											((SyntaxException)list[i]).Instruction,
											((SyntaxException)list[i]).Message);
					counter++;
				}
			}

			if(counter == 0){ builder.Append("なし\r\n"); }
			// When every entry was a SyntaxException, the link section is left out; an empty list
			// also ends here, after "なし" is printed once.
			if(counter == list.Count)
			{
				tbMsg.Text = builder.ToString();
				return;
			}


			counter = 0;

			builder.Append("リンクエラー\r\n");
			
			// Logical Error
			for(int i = 0; i < list.Count; i++)
			{
				if(list[i] is LogicalException)
				{
					builder.AppendFormat(": {0}\r\n", ((LogicalException)list[i]).Message);
					counter++;
				}
			}

			if(counter == 0){ builder.Append("なし\r\n"); }

			tbMsg.Text = builder.ToString();
		}

		/*
		 * 実行可能かどうかの判別
		 * */
		void timer_Tick(object sender, System.EventArgs e)
		{
			// Executing is allowed only while the text still equals the snapshot and the snapshot
			// is not empty; an edit turns it off, and typing back the same text turns it on again.
			bCanExecute = beforeStr == panel.Text && beforeStr != "";
		}

		/*
		 * フォーカスを当てる
		 * */
		public void Edit_Tab_GotFocus(object sender, EventArgs e)
		{
			// Focus given to the tab goes on to the editor, so keyboard input reaches the text at
			// once.
			panel.Focus();
		}

		

		private void Edit_Tab_SizeChanged(object sender, System.EventArgs e)
		{
			panel.Height = parent.Height*5/8;
		}

		// 設定の反映
		public void ConfigChange(Config conf)
		{
			// 編集部分
			panel.Font = new Font(conf.FontName, conf.FontSize);
			// Each colour array needs at least three entries, and each must be from 0 to 255, or
			// FromArgb throws.
			panel.BackColor = Color.FromArgb(conf.BackColor[0], conf.BackColor[1], conf.BackColor[2]);
			panel.ForeColor = Color.FromArgb(conf.ForeColor[0], conf.ForeColor[1], conf.ForeColor[2]);
		}
	}
}
