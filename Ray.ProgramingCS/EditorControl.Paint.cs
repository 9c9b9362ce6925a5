/*
 * Paints the editor text into an off-screen bitmap, one character per grid cell, and skips rows
 * scrolled out of view. It then draws the caret and copies the bitmap to the screen. The caret
 * holds only a position and a size, and moving it asks the owner to repaint just the old and new
 * bar.
 */
namespace Ray.ProgramingCS
{
	using System.Drawing;
	using System.Windows.Forms;

	public partial class EditorControl
	{
		/// <summary>
		/// 行ごとのテキスト（各行は改行 "\r\n" を含む。最後の改行の後ろも一行）
		/// </summary>
		private string[] Texts
		{
			get
			{
				// The lookbehind splits after each \n and keeps it in the line, so "A\r\nB" gives
				// two lines. "A\r\n" gives "A\r\n" plus an empty last line.
				return System.Text.RegularExpressions.Regex.Split(this.Text, "(?<=\n)");
			}
		}

		/* 描画 : 背景の描かれた bm に文字とキャレットを描き、画面へ写す */
		private void Editor_Control_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			vs.Maximum	= Texts.Length - 1;											// スクロール範囲は行数に合わせる

			using(Graphics g = Graphics.FromImage(bm))
			using(Brush brText = new SolidBrush(this.ForeColor))
			{
				int i	= 0;
				int j	= 0;
				// Get_XY と同じ数え方で、一文字ずつ升目に描く
				for(int n = 0;n < str.Length;n++)
				{
					if(str[n] == '\n')
					{
						i++;
						j	= 0;
					}
					else if(str[n] == '\t')
					{
						// A tab jumps to column firstLine, or else to secondLine, when the column
						// is still before it. Beyond both, a tab advances four columns.
						j	= (j < firstLine) ? firstLine : (j < secondLine) ? secondLine : j + 4;
					}
					else if(str[n] != '\r')
					{
						if(i >= vs.Value && (i - vs.Value) * fontHeight < Height)
						{
							// Columns start 2 cells from the left edge. The caret uses the same
							// offset and the same scroll subtraction so that it lines up with the
							// glyphs.
							g.DrawString(str[n].ToString(),this.Font,brText,(j + 2) * fontWidth,(i - vs.Value) * fontHeight);
						}
						j++;
					}
				}

				Point pt		= Get_XY(editPos);
				caret.Position	= new Point((pt.X + 2) * fontWidth,(pt.Y - vs.Value) * fontHeight);
				caret.Draw(g,brText);
			}
			e.Graphics.DrawImage(bm,0,0);
		}
	}

	/// <summary>
	/// 編集箇所を示す縦棒。Mono には Win32 のキャレットがないので、EditorControl の描画が描く。
	/// 子コントロールにするとキーボードのフォーカスを奪うので、ただの位置と大きさを持つ。
	/// </summary>
	internal class Caret
	{
		private Control	owner;
		private Size	size;
		private Point	position	= Point.Empty;

		public Caret(Control owner)
		{
			this.owner	= owner;
			size		= new Size(3, owner.Font.Height);
		}

		/// <summary>
		/// 大きさ（ピクセル）
		/// </summary>
		public Size Size
		{
			get
			{
				return size;
			}
			set
			{
				size	= value;
			}
		}

		/// <summary>
		/// コントロール上の位置（ピクセル）。動いたら元の位置と新しい位置を描き直させる
		/// </summary>
		public Point Position
		{
			get
			{
				return position;
			}
			set
			{
				// Invalidating both rectangles erases the bar where it was and draws it where it
				// goes. An unchanged position causes no repaint.
				if(position != value)
				{
					owner.Invalidate(new Rectangle(position, size));
					owner.Invalidate(new Rectangle(value, size));
				}
				position	= value;
			}
		}

		/// <summary>
		/// 描画のたびに編集箇所へ置き直して描くので、隠したままにする状態は持たない
		/// </summary>
		public void Hide()
		{
		}

		public void Draw(Graphics g, Brush brush)
		{
			g.FillRectangle(brush, new Rectangle(position, size));
		}
	}
}
