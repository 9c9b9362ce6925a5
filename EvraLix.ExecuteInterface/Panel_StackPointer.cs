using System.Drawing;
using System.Windows.Forms;
using EvraLix.Commet;

namespace EvraLix.ExecuteInterface
{
    internal class Panel_StackPointer :GroupBox
    {
        #region Member Variable and Member Method

        // (private field member)
        private	Label	lStack = new Label() ;

        #endregion
        
        #region Constructors

        // (public Constructor)
        public Panel_StackPointer( )
        {            
		  base.Location	= new Point(120,8) ;
          base.Size		= new Size( 120 , 48);          
          Text			= "Stack Pointer" ;
		
		  lStack.Parent		= this ;
          lStack.Location	= new Point( 8, 16 ) ;
          lStack.Size		= new Size(104	, 24);
		  lStack.TextAlign	= ContentAlignment.MiddleLeft ;
		  lStack.Font		= new Font("Tahoma",9.0f);    
		  lStack.BackColor	= Color.White ;
		  lStack.BorderStyle= BorderStyle.Fixed3D ;
          lStack.Text		= "0" ;		
        }
        #endregion
        
        #region Member Methods(public)

        // Update panel
        public void Update(int stackPt)
        {          
		  // Shown as stackPt + 65535 - STACK_LENGTH, matching the address column of the stack
		  // panel, so both display the same number for a position.
		  lStack.Text = ( stackPt + 65535 - Memory_Administrator.STACK_LENGTH ).ToString("D" ) ;
		}
        #endregion
    }
}
