/*
 * Defines three macro instructions; each constructor sets a fixed six-bit instruction code, then
 * validates its operands with Checker.Check and stores them with the base class's SetUp. OUT also
 * keeps its first and second operand fields as labels, which Program turns into two address words
 * after OUT's instruction word.
 */
using System;

namespace EvraLix.Assembler
{
    // OUTクラス
    internal class OUT : MacroInstruction, ILABEL_LABEL
    {		
		private Label output;
		private Label outputLength;

		/// <summary>
		/// モデル
		/// </summary>
		public OUT( String[] source, int line ):
			base( line )
		{
			// The three codes share the leading true, true, true, false; OUT ends false, true,
			// RPUSH ends true, false and RPOP ends true, true.
			instCode = new System.Collections.BitArray(
				new bool[] { true, true, true, false, false, true } );

			try
			{
				OperandType check = Checker.Check( this, source );
				SetUp( source, check );

				// Only the LABEL_LABEL form sets the two labels; for other forms Output and
				// OutputLength stay null.
				if( check == OperandType.LABEL_LABEL )
				{
					output = new Label( source[2] );
					outputLength = new Label( source[3] );
				}
			}
			catch( Exception ex )
			{
				throw ex;
			}
		}	// OUT

		/// <summary>
		/// 出力ラベルプロパティ
		/// </summary>
		public Label Output
		{
			get{ return output; }
		}	// Output

		/// <summary>
		/// 出力長ラベルプロパティ
		/// </summary>
		public Label OutputLength
		{
			get{ return outputLength; }
		}	// OutputLength

    }	// OUTクラス

    // RPUSHクラス
    internal class RPUSH : MacroInstruction, INONE
    {	
		/// <summary>
		/// モデル
		/// </summary>
		public RPUSH( String[] source, int line ):
			base( line )
		{
			instCode = new System.Collections.BitArray(
				new bool[] { true, true, true, false, true, false } );

			try
			{
				OperandType check = Checker.Check( this, source );
				SetUp( source, check );
			}
			catch( Exception ex )
			{
				throw ex;
			}
		}	// RPUSH

	}	// RPUSHクラス

    // RPOPクラス
    internal class RPOP : MacroInstruction, INONE
    {	
		/// <summary>
		/// モデル
		/// </summary>
		public RPOP( String[] source, int line ):
			base( line )
		{
			instCode = new System.Collections.BitArray(
				new bool[] { true, true, true, false, true, true } );

			try
			{
				OperandType check = Checker.Check( this, source );
				SetUp( source, check );
			}
			catch( Exception ex )
			{
				throw ex;
			}
		}	// RPOP

	}	// RPOPクラス

}	// namespace EvraLix.Assembler
