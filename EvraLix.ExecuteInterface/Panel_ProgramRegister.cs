/*
 * Shows one integer register value in a bordered white label inside a captioned group box, until
 * Update supplies a new value.
 */
using System.Drawing;
using System.Windows.Forms;

namespace EvraLix.ExecuteInterface
{
	// Program Register Panel
    internal class Panel_ProgramRegister :GroupBox
    {
        // (private field member)
        private	Label	lPR = new Label() ;
        #region Constructors

        // (public Constructor)
        public Panel_ProgramRegister( )
        {            
		  base.Location	= new Point(248,8) ;
          base.Size		= new Size( 120 , 48);          
          Text			= "Program Register" ;
          base.TabStop	= false ;		
		
		  lPR.Parent		= this ;
          lPR.Location		= new Point( 8, 16 ) ;
          lPR.Size			= new Size(104	, 24);
		  lPR.TextAlign		= ContentAlignment.MiddleLeft ;
		  lPR.Font			= new Font("Tahoma",9.0f);    
		  lPR.BackColor		= Color.White ;
		  lPR.BorderStyle	= BorderStyle.Fixed3D ;
          // Matches what Update(0) would show.
          lPR.Text			= "0" ;		
        }
        #endregion
        
        #region Member Methods(public)

        // Update panel
        public void Update(int pr)
        {          
		  // The "D" format gives plain decimal digits with a leading minus for negatives, e.g. 42
		  // shows as "42".
		  lPR.Text = pr.ToString("D");
        }
        #endregion
    }
}
