/*
 * Shows a block of output text in a captioned group box at a fixed spot on its parent; Update
 * replaces the whole text on each call rather than appending.
 */
using System.Drawing;
using System.Windows.Forms;

namespace EvraLix.ExecuteInterface
{
	// output panel
    internal class Panel_Output :GroupBox
    {
        // (private field member)
        private	RichTextBox	rtbOutput = new RichTextBox() ;

        #region Constructors

        // (public Constructor)
        public Panel_Output( )
        {          
		  base.Location	= new Point(648,465) ;
          base.Size		= new Size( 360 , 159	);          
          Text			= "Output" ;
          base.TabStop	= false ;		
		  
          rtbOutput.Parent		= this ;
          rtbOutput.Dock		= DockStyle.Fill ;
          rtbOutput.BackColor	= Color.LightGoldenrodYellow ;
          rtbOutput.Font		= new Font("Tahoma",9.0f) ;
          // Read-only stops the user from editing the text, while Update can still set it from
          // code.
          rtbOutput.ReadOnly	= true ;
          rtbOutput.TabStop		= false ;
        }
        #endregion
        
        #region Member Methods(public)

        // Update panel
        public void Update(string str) 
        {          
		  rtbOutput.Text = str ;
        }
        #endregion
    }
}
