using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using EvraLix.Assembler;
using Label = System.Windows.Forms.Label;

namespace EvraLix.ExecuteInterface
{
	// Memory Panel
    internal class Panel_Memory :GroupBox
    {

        #region Memeber Variable and Member Method

        // (private field member)
        private Label	lLine = new Label() ;
        private Label	lBin  = new Label() ;
        private Label	lHex  = new Label() ;
        private Word[]	insts = null;	// Array of Program 

        // (private field member)
        private int fontWidth = 0 ;
        private Panel_Memory_Control memControl	= null ;
        #endregion
        
        #region Constructors

        // (public Constructor)
        public Panel_Memory( )
        {
            Font font = new Font( "Tahoma", 7.0f) ;

          base.Location	= new Point(16,64) ;
          base.Size		= new Size( 280 , 435);          
          Text			= "Memory" ;
          base.TabStop	= false ;
		
          using( Graphics g = base.CreateGraphics() )
          {
            // 1 one-byte character that need 7 point(change by font)  
			fontWidth =(int)g.MeasureString("W",font).Width ;
		  }
			
		  // "Line No" Label in panel
		  lLine.Parent		= this ;
          lLine.Location	= new Point( 3, 15 ) ;
          lLine.Size		= new Size(fontWidth * 6 , 24);
          lLine.Text		= "NO" ;		
		  
		  // "Binary" Label in panel
		  lBin.Parent		= this  ;
          lBin.Location		= new Point( 3 + fontWidth * 6 , 15 ) ;
          lBin.Size			= new Size(fontWidth * 11 , 24);		  
          lBin.Text			= "Binary" ;		  
		  
		  // "Hex" Label in panel
		  lHex.Parent		= this  ;
          lHex.Location		= new Point( 3 + fontWidth * 17,15 ) ;
          lHex.Size			= new Size( base.Width  - 6 - fontWidth * 17 ,24);		  
          lHex.Text			= "Hex" ;				

		  lLine.BackColor = lHex.BackColor = lBin.BackColor = Color.Maroon ;
		  lLine.ForeColor = lHex.ForeColor = lBin.ForeColor = Color.LightGoldenrodYellow ;
		  lLine.Font = lHex.Font = lBin.Font = new Font("Tahoma",9.0f,FontStyle.Bold) ;		
		  lLine.TextAlign = lHex.TextAlign = lBin.TextAlign = ContentAlignment.MiddleCenter ;
		
		  memControl = new Panel_Memory_Control() ;
          memControl.Parent		=	this;
          memControl.Location	=	new Point( 3 , 39 ) ;
          memControl.Size		=	new Size(274 , 393);          
		  memControl.BackColor	= Color.LightGoldenrodYellow ;				
        }
        #endregion
        
        #region Member Methods(public)

        // Update panel
        public void Update(Word[] insts, int[] lines)
        {          
          this.insts = insts ;
          // Capacity guesses about 33 characters per formatted row; it only presizes the builder,
          // and a null insts throws here.
          StringBuilder sb = new StringBuilder( 33 * insts.Length )	;

          // Compose the memory part string of the panel
          for( int i = 0 ; i < insts.Length ;i ++ )
          {
           // Argument {3} is a single space right-aligned in width 3, padding the two-wide index
           // before the tab; each row ends in CRLF, giving one display line per word.
           sb.Append(string.Format(   "{0,2}{3,3}\t{1}\t{2}\r\n"
                                     , i 
                                     , insts[i].GetBinaryValue() 
                                     , insts[i].GetHexValue() ,
                                     " "
                                  ) 
                     ) ;
          }

		  // Send the memory part string to the memory control
          memControl.Str = sb.ToString();
		  // Send the current line to memory control
		  memControl.CurrentColumns = lines ;
		}
        #endregion
    }

	// memory panel control
	public partial class Panel_Memory_Control : System.Windows.Forms.Control
	{		
		// (private field memeber)
		private System.ComponentModel.Container components = null;
		private int fontWidth = 0 ;
		private int fontHeight = 0 ;
		private	Point	  ptCurrent = Point.Empty ;
		private StringBuilder str	= new StringBuilder() ;
		private Size	  panelSize = Size.Empty ;
		private VScrollBar vs = new VScrollBar();
		private int[] selectCols = null ;  
		private bool bStateChange = false ;
		// double buffering
		private Bitmap bm ;
    
		// (private static const field member)
        private const int firstLine = 9;
        private const int secondLine = 15;	
    
  
		#region Constructors
        
        public Panel_Memory_Control()
        {			
          InitializeComponent();
          BackColor	= Color.LightGoldenrodYellow; // 背景颜色
          Cursor	= Cursors.IBeam;			  // 光标样式
		  Font		= new Font("Tahoma",10.0f);  
		  Location	= new Point( 3 , secondLine );
		  Size		= new Size(280,435);
		  
		  // double buffering
		  bm		= new Bitmap(280,435);
		  
		  // measure the font width and height
		  using(Graphics g = CreateGraphics())
		  {
			fontHeight = (int)g.MeasureString("W",Font).Height;
			fontWidth  = (int)g.MeasureString("W",Font).Width;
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
		  vs.Enabled		= true ;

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
			// The scrollbar range equals the line count, so every line can become the top row.
			vs.Maximum = Strs.Length ;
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

		// int[] SelectCols , Record the No of Select Lines
		public int[] CurrentColumns
		{
		  get
		  {
			return selectCols ;
		  }
		  set
		  {
			bStateChange = true ;
			selectCols = value ;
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
		  // incase of user's mess using
		  if(bStateChange && CurrentColumns != null && CurrentColumns.Length > 0)
		  {
            // Lines before 11 keep the view at the top; otherwise the first highlighted line is
            // placed 11 rows down, e.g. line 30 gives scroll value 19.
            if (CurrentColumns[0] < 11)
		    {
		     vs.Value = 0 ;
		    }
		    else
		    {
		     vs.Value = CurrentColumns[0] - 11 ;
		    }		  
		  }

		  // double buffering
          using( Graphics g = Graphics.FromImage(bm) )
          {
            g.Clear(Color.LightGoldenrodYellow);
   
			// draw the rectangles
			if(CurrentColumns != null)
			{
			  for( int ii = 0 ; ii < CurrentColumns.Length ; ii ++)
			  {
				// Row y is relative to the scrolled view, so a highlighted line above vs.Value
				// gets a negative y and is drawn off the top.
				int curLine = Font_Height * (CurrentColumns[ii] - vs.Value);
				g.FillRectangle(Brushes.LightCyan,0,curLine,this.Width ,Font_Height);
			  }
			}
          }

		  // Cleared so later repaints, such as scrollbar moves, keep the user's scroll position
		  // instead of snapping back to the current line.
		  bStateChange = false ;
		}

        protected override void OnPaint(PaintEventArgs e)
        {
		   using(Graphics g = Graphics.FromImage(bm))
		   {
			 // initialization
				ptCurrent = Point.Empty;

			 // string format
				StringFormat sf = new StringFormat();
				sf.Alignment	= StringAlignment.Center;
				sf.LineAlignment= StringAlignment.Center ;
			 
			 // brush
				SolidBrush br = new SolidBrush(Color.Black);

			 // save the initialized state
				System.Drawing.Drawing2D.GraphicsState gs = g.Save();

             // Maximum follows the line count on every paint, so the scrollbar can reach the last
             // row even if Str was set before layout.
             vs.Maximum = Strs.Length ;
		   
			 int StartLine =vs.Value ;
			 // Shifting the origin by StartLine rows lets each line be drawn at its absolute row,
			 // i * Font_Height, while the view starts at the scrolled row.
			 g.TranslateTransform(0,-StartLine * Font_Height) ;
				// draw 23 lines
			   for( int i = StartLine ; i < StartLine + 23 && i < Strs.Length ; i ++ )
			   {
				 // At most 23 rows are drawn, roughly what fits in the 393-pixel memory area at
				 // this font height.
				 g.DrawString(Strs[i],this.Font,br,0,Font_Height * i);
			   }

				Console.WriteLine();

				// restore the initialized state
				g.Restore( gs );
				sf.Dispose();
				br.Dispose();
		   		
			// paint to controll
			e.Graphics.DrawImage(bm,0,0);
		   }
        }
        #endregion

		#region Event Handler
			private void vs_ValueChanged(object sender , EventArgs e)
		    {
			 this.Invalidate();
			} 
		#endregion
	}

}
