using System;
using System.Drawing ;
using System.Runtime ;
using System.Text ;
using System.Windows.Forms;
using EvraLix.Assembler;	// for Word
using EvraLix.Commet;
using Label = System.Windows.Forms.Label;

namespace EvraLix.ExecuteInterface
{
	// Stack Panel
    internal class Panel_Stack :GroupBox
    {
      #region Memeber Variable and Member Method

      // (private field member)
      private Label  lLine	= new Label() ;
      private Label  lBin   = new Label() ;
      private Label  lHex	= new Label() ; 
      private Word[] insts  = new Word[ 0 ] ; // Array of stack

		// (private field member)
        private int fontWidth = 0 ;
        private Panel_Stack_Control stackControl	= null ;
        #endregion
        
        #region Constructors

        // (public Constructor)
        public Panel_Stack( )
        {
            Font font = new Font( "Tahoma", 7.0f) ;
            base.Location	= new Point(16,500) ;
            base.Size		= new Size(280	,162);
            Text			= "Stack" ;
            base.TabStop	= false ;
		
            using( Graphics g = base.CreateGraphics() )
            {
            // 1 one-byte character that need 7 point(change by font)  
			    fontWidth =(int)g.MeasureString("W",font).Width ;
            }
			
			// "Line No" Label in panel
			lLine.Parent		= this ;
            lLine.Location		= new Point( 3, 15 ) ;
            lLine.Size			= new Size(fontWidth * 6 , 24);
            lLine.Text			= "NO" ;		
		  
			// "Binary" Label in panel
			lBin.Parent		= this  ;
            lBin.Location	= new Point( 3 + fontWidth * 6 , 15 ) ;
            lBin.Size		= new Size(fontWidth * 11 , 24);		  
            lBin.Text		= "Binary" ;		  
		  
			// "Hex" Label in panel
			lHex.Parent		= this  ;
            lHex.Location	= new Point(3 + fontWidth * 17,15);
            lHex.Size		= new Size(base.Width  - 6 - fontWidth * 17 ,24);		  
            lHex.Text		= "Hex" ;				

			lLine.BackColor = lHex.BackColor = lBin.BackColor = Color.Maroon ;
			lLine.ForeColor = lHex.ForeColor = lBin.ForeColor = Color.LightGoldenrodYellow ;
			lLine.Font = lHex.Font = lBin.Font = new Font("Tahoma",9.0f,FontStyle.Bold) ;		
			lLine.TextAlign = lHex.TextAlign = lBin.TextAlign = ContentAlignment.MiddleCenter ;
		
			stackControl = new Panel_Stack_Control() ;
            stackControl.Parent		=	this;
            stackControl.Location	=	new Point( 3 , 39 ) ;
            stackControl.Size		=	new Size(274 , 120);          
		    stackControl.BackColor	= Color.LightGoldenrodYellow ;				
        }
        #endregion
        
        #region Member Methods(public)

        // Update panel
        public void Update(Word[] insts,int line)
        {          
			this.insts = insts ;
            StringBuilder sb= new StringBuilder( 33 * insts.Length )	;
            // -1 means the stack is empty; otherwise rows start at the stack top index and run to
            // the end of the array.
            if( line != -1 ) // Status : Begin or Done
            {
			  for(int i = line ; i < insts.Length ;i ++)
			  {
				    sb.Append(string.Format("{0,-5}\t{1}\t{2}\r\n",  
				                                                    ( i + 65535 - Memory_Administrator.STACK_LENGTH ) ,
				                                                    insts[i].GetBinaryValue(),
				                                                    insts[i].GetHexValue()
				                           )
			             ) ;	
			  }		
			  stackControl.Str				= sb.ToString() ;
			  // Row 0 is the stack top; setting 0 highlights it and triggers a repaint.
			  stackControl.CurrentColumn	= 0;
			}
			else	// Status : Initialized
			{
              // Clears the rows and the highlight, so OnPaint draws nothing.
              stackControl.Str = "" ;
			  stackControl.CurrentColumn = -1 ;
			}
            
        }
        #endregion
    }

	// stack panel control
	public partial class Panel_Stack_Control : System.Windows.Forms.Control
	{		
		// (private field memeber)
		private System.ComponentModel.Container components = null;
		private int fontWidth = 0 ;
		private int fontHeight = 0 ;
		private	Point	  ptCurrent = Point.Empty ;
		private StringBuilder str	= new StringBuilder() ;
		private Size	  panelSize = Size.Empty ;
		private VScrollBar vs = new VScrollBar();	// for display just 5 lines per time
		private int selectCol = -1 ;
    
		// (private static const field member)
        private const int firstLine = 9;
        private const int secondLine = 15;	
    
  
		#region Constructors
        
        public Panel_Stack_Control()
        {			
          InitializeComponent();
          BackColor	= Color.LightGoldenrodYellow; // 背景颜色
          Cursor	= Cursors.IBeam;			  // 光标样式
		  Font		= new Font("Tahoma",10.0f);  
		  Location	= new Point( 3 , secondLine );
		  Size		= new Size(402,318);
		  
		  // measure the font width and height
		  using(Graphics g = CreateGraphics())
		  {
			fontHeight = (int)g.MeasureString("W",Font).Height;
			fontWidth  = (int)g.MeasureString("W",Font).Width;
		  }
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
			// Keeps the scroll maximum non-negative when there are fewer than 5 rows.
			if(Strs.Length < 5)
			{
			 vs.Maximum = 0 ;
			}
			else
			{
			 vs.Maximum = Strs.Length - 5 ;
			}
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

		public int CurrentColumn
		{
		  get
		  {
			return selectCol ;
		  }
		  set
		  {
			selectCol = value ;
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
		// when the program is executed, the simulator will scroll from the end,
		// the computations followed is just for implementing the scroll action
		if(CurrentColumn < 8 )
		{
		 // Values under 8 pin the scrollbar to its minimum; larger values offset it by 8, though
		 // OnPaint never reads vs.Value.
		 vs.Value = vs.Minimum ;
		}
		else
		{
		 vs.Value = CurrentColumn - 8 ;
		}
	
		Graphics g = pea.Graphics;
		g.Clear(Color.LightGoldenrodYellow);
      }

      protected override void OnPaint(PaintEventArgs e)
      {
		Graphics g = e.Graphics;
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
		  
		   
		   // This overrides the range set in Str with the full line count.
		   vs.Maximum = Strs.Length ;
		   
		   int offset = 0 ;
		   if(Strs.Length < 7 ) // 如果读取到的指令不够7条，为了实现指令上翻的效果，需要调节其显示的起始位置
		   {
			// With fewer than 7 rows, drawing is shifted down by the shortfall so the top entry
			// sits just above the bottom of the 7-row window, e.g. 3 rows start at row 4.
			offset = 7 - Strs.Length ;
		   }

			// draw the lines
			for(int i = 0 ; i < Strs.Length && i < 7 ; i ++ )
			{				
				if(CurrentColumn != -1 && i == 0 )
				{
					// Only the first row, the stack top, is highlighted, and only when a stack is
					// shown.
					g.FillRectangle(Brushes.LightCyan,0,Font_Height * i + offset * Font_Height,this.Width,Font_Height);
				}
				g.DrawString(Strs[i],this.Font,br,0,Font_Height * i + offset * Font_Height) ;			
			}

		// restore the initialized state
		g.Restore( gs );
		sf.Dispose();
		br.Dispose();
      }
        #endregion
	}
}
