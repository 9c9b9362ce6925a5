using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace EvraLix.ExecuteInterface
{
    internal class Panel_Source :GroupBox
    {
        #region Member Variable and Member Method
		private Panel_Source_Control	panel = new Panel_Source_Control() ;

        #endregion
        #region Constructors

        // (public Constructor)
        public Panel_Source(string source)
        {
		  base.Location	= new Point(648,8) ;
          base.Size		= new Size( 360 , 455	);          
          Text			= "Source" ;
          base.TabStop	= false ;
		  // The text is set before the control is parented; Str's Invalidate is harmless because
		  // painting waits until the control is shown.
		  panel.Str		= source ;
		  panel.Parent	= this ;
		  panel.TabStop	= false ;
        }
        #endregion
        
        #region Member Methods(public)

		public void Update(int line)
		{
		  // A line of -1 removes the highlight; any other value marks that row and scrolls the
		  // text back to column 0.
		  panel.CurrentColumn = line ;
		}
        #endregion
    }

	public partial class Panel_Source_Control : System.Windows.Forms.Control
	{
		// (private field memeber)
		private System.ComponentModel.Container components = null;
		private int fontWidth = 0 ;
		private int fontHeight = 0 ;
		private	Point	  ptCurrent = Point.Empty ;
		private StringBuilder str	= new StringBuilder() ;
		private Size	  panelSize = Size.Empty ;
		private VScrollBar vs = new VScrollBar();
		private HScrollBar hs = new HScrollBar();
		private int selectCol = -1 ;

		// double buffering 
		private Bitmap bm ;
    
		// (private static const field member)
        private const int firstLine = 9;
        private const int secondLine = 15;			
  
		#region Constructors
        
        public Panel_Source_Control()
        {
          InitializeComponent();
          BackColor	= Color.LightGoldenrodYellow; // 背景颜色
          Cursor	= Cursors.IBeam;			  // 光标样式
		  Font		= new Font("Tahoma",7.0f);  
		  Location	= new Point( 3 , secondLine );
		  Size		= new Size(355,437);
		  
		  // measure the font width and height
		  bm		= new Bitmap(base.Size.Width,base.Size.Height) ;
		  // Disposed in the finally block so the device context is released even if measuring
		  // throws.
		  Graphics g = CreateGraphics();
		  try
		  {
		    fontHeight = (int)g.MeasureString("W",Font).Height;
			fontWidth  = (int)g.MeasureString("W",Font).Width;
		   }
		  finally
		  {
		    if (g!=null)
			 g.Dispose();
		   }		      

		  // Vertical ScrollBar
		  this.vs.Parent	= this ;
		  vs.Dock			= DockStyle.Right ;
		  vs.Minimum		= 0 ;
		  vs.Maximum		= 0 ;
		  vs.Value			= 0 ;
		  vs.SmallChange	= 1 ;
		  vs.LargeChange	= 5 ;
		  vs.ValueChanged	+= new EventHandler(vs_ValueChanged) ;
		  vs.Cursor			= Cursors.Arrow ;

		  // Horizontal ScrollBar
		  this.hs.Parent	= this ;
		  hs.Dock			= DockStyle.Bottom ;
		  hs.Minimum		= 0 ;
		  hs.Maximum		= 0 ;
		  hs.Value					= 0 ;
		  hs.SmallChange	= 1 ;
		  hs.LargeChange	= 5 ;
		  hs.ValueChanged	+= new EventHandler(hs_ValueChanged) ;
		  hs.Cursor			= Cursors.Arrow ;
		  hs.Enabled		= true ;

        }
        #endregion
        #region Properties

        // int FontWidth
		public int FontWidth
		{
		  get
		  {
			return fontWidth ;
		  }
		}

        // int Font_Height
        public int Font_Height
        {
          get
          {
            return fontHeight ;
          }
        }

		// string Str
		public string Str
		{
		  get
		  {
			return str.ToString();
		  }
		  set
		  {
			str = new StringBuilder(value);

			int maxLen = 0 ;
			for(int i = 0 ; i < Strs.Length ; i ++)
			{
			 // Keeps the length of the longest line so the horizontal scrollbar covers its full
			 // width, measured in characters, not pixels.
			 maxLen = maxLen < Strs[i].Length ? Strs[i].Length : maxLen  ;
			}
			hs.Maximum = maxLen ;
			this.Invalidate();
		  }
		}

		// string[] Strs , the rows of Str
		private string[] Strs
		{
		  get
		  {
			return Panel_Source_Control.Rows(Str) ;
		  }
		}

		// the rows of a text, one per line without its line break
		internal static string[] Rows(string text)
		{
		  System.Collections.ArrayList rows = new System.Collections.ArrayList() ;
		  System.IO.StringReader reader = new System.IO.StringReader(text) ;
		  for(string row = reader.ReadLine() ; row != null ; row = reader.ReadLine())
		  {
			rows.Add(row) ;
		  }
		  return (string[])rows.ToArray(typeof(string)) ;
		}

		// int SelectColumn , Record the No of Select Lines
		public int CurrentColumn
		{
		  get
		  {
			return selectCol ;
		  }
		  set
		  {
			selectCol = value ;
			// Horizontal scroll is reset on each step so the start of the highlighted line stays
			// visible.
			hs.Value  = 0 ;
			this.Invalidate();
		  }
		}
        #endregion

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>

        private void InitializeComponent()
        {
          this.components = new System.ComponentModel.Container();
        }
        #endregion

        #region Member Method(Protected)

        protected override void OnPaintBackground(PaintEventArgs pea)
        {
          using(Graphics g = Graphics.FromImage(bm))
		  {
		    g.Clear(Color.LightGoldenrodYellow);

			// draw the rectangles
			if(CurrentColumn != -1 )
			{
			 // The highlight row moves with the vertical scroll, so a line scrolled out of view
			 // lands off the visible area.
			 int curLine = Font_Height * (CurrentColumn - vs.Value);

			 // The highlight is drawn into the bitmap; OnPaint draws the text over it and copies
			 // bm to the screen.
			 g.FillRectangle(Brushes.LightCyan,0,curLine,this.Width ,Font_Height);
			}
		  }		
		}

        protected override void OnPaint(PaintEventArgs e)
        {
		  string[] rows = Strs ;
		  vs.Maximum = rows.Length ;

		  using(Graphics g = Graphics.FromImage(bm))
		  {
			// draw the lines from vs.Value down, shifted left by hs.Value characters
			for( int i = vs.Value ; i < rows.Length && Font_Height * (i - vs.Value) < this.Height ; i ++ )
			{
			  int col = 0 ;
			  string[] parts = rows[i].Split('\t') ;
			  for( int k = 0 ; k < parts.Length ; k ++ )
			  {
				g.DrawString(parts[k],this.Font,Brushes.Black,FontWidth * (col - hs.Value),Font_Height * (i - vs.Value)) ;
				col += parts[k].Length ;
				// a tab moves to firstLine, then secondLine, then 4 characters on
				col = col < firstLine ? firstLine : col < secondLine ? secondLine : col + 4 ;
			  }
			}
		  }
		  // paint to control
		  e.Graphics.DrawImage(bm,0,0);
        }
        #endregion

		#region Event Handler
		private void vs_ValueChanged(object sender , EventArgs e)
		{
			this.Invalidate();
		} 

		private void hs_ValueChanged(object sender , EventArgs e)
		{
			this.Invalidate();
		} 
		#endregion
	}

}
