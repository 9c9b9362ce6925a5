/*
 * Builds one object per assembly instruction from a line's split source columns, with the label at
 * index 0, the instruction name at 1 and the operands from 2 on. Each subclass constructor first
 * stores its own six-bit instruction code. It then passes itself and the columns to Checker.Check,
 * which returns an OperandType. SetUp uses that OperandType to fill the shared label, gr, adr and
 * xr fields. The classes differ only in their code bits and in the operand interfaces they list.
 * Any exception raised along the way is rethrown to the caller.
 */
using System;

namespace EvraLix.Assembler.LA_Word_Pairs
{
    // Standard_Instructionクラス
    internal abstract class Standard_Instruction : Instruction
    {
        const InstructionType TYPE = InstructionType.STANDARD;
		/// <summary>
		/// Set by every subclass constructor before Checker.Check runs, and null in the base until
		/// then; Get_InstractionCode hands out this same reference.
		/// </summary>
		protected System.Collections.BitArray instCode;

        /// <summary>
        /// モデル
        /// </summary>
        public Standard_Instruction( int line )
            : base( line )
        {
			// Recorded in the base-class field, so every subclass reports itself as STANDARD
			// without setting it again.
			iType = InstructionType.STANDARD;
        }

        /// <summary>
        /// 各カラムのセットアップメソッド
        /// </summary>
        protected virtual void SetUp( string[] source, OperandType oType )
		{
			// Stored before any column is read, so otype holds the chosen pattern even when a
			// later operand constructor throws.
			otype = oType;

			// 最後の要素の末尾の空白を除去する
			source[ source.Length - 1 ] =
				source[ source.Length - 1 ].TrimEnd( new char[] { ' ', '\t' } );

			try
			{
				// ラベルカラム
				if( source[ 0 ] != "" )
				{
					// Label stays null for an empty first column, and HaveLabel relies on that
					// null.
					label = new Label( source[ 0 ] );
				}

				// アドレスモード
				switch( otype )
				{
					// For each OperandType, source holds label and name at 0 and 1 and the
					// operands from 2 on; the checker has already picked which pattern applies.
					case OperandType.GR_GR:
						// In the register-register form, the second column is stored in xr, and
						// adr is left unset.
						gr = new GR( source[ 2 ] );
						xr = new XR( source[ 3 ] );
						break;
					case OperandType.GR_ADR:
						gr = new GR( source[ 2 ] );
						adr = new ADR( source[ 3 ] );
						break;
					case OperandType.GR_ADR_XR:
						gr = new GR( source[ 2 ] );
						adr = new ADR( source[ 3 ] );
						xr = new XR( source[ 4 ] );
						break;
					case OperandType.ADR:
						adr = new ADR( source[ 2 ] );
						break;
					case OperandType.GR:
						gr = new GR( source[ 2 ] );
						break;
					case OperandType.ADR_XR:
						adr = new ADR( source[ 2 ] );
						xr = new XR( source[ 3 ] );
						break;
					// The label operands of LABEL_LABEL are read by the subclass, such as OUT, and
					// not here.
					case OperandType.LABEL_LABEL:
						// Nothing is assigned here, so gr, adr and xr keep whatever values they
						// held before SetUp ran.
						break;
					case OperandType.NONE:
						break;
				}	// switch
			}
			catch( Exception ex )
			{
				throw ex;
			}
		}	// SetUp

        /// <summary>
		/// 命令コードを返す
		/// </summary>
		public System.Collections.BitArray Get_InstractionCode()
        {
			// Returns null if a subclass never assigned instCode.
			return instCode;
        }	// Get_InstractionCode

		/// <summary>
		/// ラベルプロパティ
		/// </summary>
		public Label Label_
		{
			get{ return label; }
		}

		/// <summary>
		/// ラベルを持っているかどうかの確認プロパティ
		/// </summary>
		public bool HaveLabel
		{
			// True only once SetUp has found a valid label.
			get{ return ( label == null ) ? false : true; }
		}
   
    }	// Standard_Instructionクラス

	#region 論理演算命令セット
	// LDクラス
	internal class LD : Standard_Instruction, IGR_GR, IGR_ADR, IGR_ADR_XR
	{
		/// <summary>
		/// モデル
		/// </summary>
		public LD( string[] source, int line ) : base( line )
		{
			// All-false is the LD code; the BitArray is stored per instance and not copied by
			// Get_InstractionCode, so callers share it.
			instCode = new System.Collections.BitArray(
				new bool[] { false, false, false, false, false, false } );

			try
			{
				// Checker receives the instance itself, whose class lists the operand interfaces,
				// and its result chooses the case that SetUp takes. SetUp must come second because
				// it reads the columns by the indexes that pattern fixes.
				OperandType check = Checker.Check( this, source );
				SetUp( source, check );
			}
			catch( Exception ex )
			{
				throw ex;
			}
		}	// LD
	}	// LDクラスの終わり

	// ADDAクラス
	internal class ADDA : Standard_Instruction, IGR_GR, IGR_ADR, IGR_ADR_XR
	{
		/// <summary>
		/// モデル
		/// </summary>
		public ADDA( string[] source, int line ) : base( line )
		{
			// Index 2 is the bit set for the ADDA, ADDL, SUBA, SUBL, CPA and CPL codes, and index
			// 1 is the bit set for AND, OR, XOR, CPA and CPL.
			instCode = new System.Collections.BitArray(
				new bool[] { false, false, true, false, false, false } );

			try
			{
				OperandType check = Checker.Check( this, source );
				SetUp( source, check );
			}
			catch( Exception ex )
			{
				throw ex;
			}
		}	// ADDA
	}	// ADDAクラスの終わり

	// ADDLクラス
	internal class ADDL : Standard_Instruction, IGR_GR, IGR_ADR, IGR_ADR_XR
	{
		/// <summary>
		/// モデル
		/// </summary>
		public ADDL( string[] source, int line ) : base( line )
		{
			// Differs from ADDA only at index 4; the same index 4 bit also separates SUBL from
			// SUBA and SLL from SLA.
			instCode =new System.Collections.BitArray(
				new bool[] { false, false, true, false, true, false } );

			try
			{
				OperandType check = Checker.Check( this, source );
				SetUp( source, check );
			}
			catch( Exception ex )
			{
				throw ex;
			}
		}	// ADDL
	}	// ADDLクラスの終わり

	// SUBAクラス
	internal class SUBA : Standard_Instruction, IGR_GR, IGR_ADR, IGR_ADR_XR
	{
		/// <summary>
		/// モデル
		/// </summary>
		public SUBA( string[] source, int line ) : base( line )
		{
			// Differs from ADDA only at index 5, the bit also set in SUBL, OR, CPL, ST, SRA and
			// SRL.
			instCode = new System.Collections.BitArray(
				new bool[] { false, false, true, false, false, true } );

			try
			{
				OperandType check = Checker.Check( this, source );
				SetUp( source, check );
			}
			catch( Exception ex )
			{
				throw ex;
			}
		}	// SUBA
	}	// SUBAクラスの終わり

	// SUBLクラス
	internal class SUBL : Standard_Instruction, IGR_GR, IGR_ADR, IGR_ADR_XR
	{
		/// <summary>
		/// モデル
		/// </summary>
		public SUBL( string[] source, int line ) : base( line )
		{
			instCode = new System.Collections.BitArray(
				new bool[] { false, false, true, false, true, true } );

			try
			{
				OperandType check = Checker.Check( this, source );
				SetUp( source, check );
			}
			catch( Exception ex )
			{
				throw ex;
			}
		}	// SUBL
	}	// SUBLクラスの終わり

	// ANDクラス
	internal class AND : Standard_Instruction, IGR_GR, IGR_ADR, IGR_ADR_XR
	{
		/// <summary>
		/// モデル
		/// </summary>
		public AND( string[] source, int line ) : base( line )
		{
			// Only index 1 is set; OR adds index 5 and XOR adds index 4 to this pattern.
			instCode = new System.Collections.BitArray(
				new bool[] { false, true, false, false, false, false } );

			try
			{
				OperandType check = Checker.Check( this, source );
				SetUp( source, check );
			}
			catch( Exception ex )
			{
				throw ex;
			}
		}	// AND
	}	// ANDクラスの終わり

	// ORクラス
	internal class OR : Standard_Instruction, IGR_GR, IGR_ADR, IGR_ADR_XR
	{
		/// <summary>
		/// モデル
		/// </summary>
		public OR( string[] source, int line ) : base( line )
		{
			instCode = new System.Collections.BitArray(
				new bool[] { false, true, false, false, false, true } );

			try
			{
				OperandType check = Checker.Check( this, source );
				SetUp( source, check );
			}
			catch( Exception ex )
			{
				throw ex;
			}
		}	// OR
	}	// ORクラスの終わり

	// XORクラス
	internal class XOR : Standard_Instruction, IGR_GR, IGR_ADR, IGR_ADR_XR
	{
		/// <summary>
		/// モデル
		/// </summary>
		public XOR( string[] source, int line ) : base( line )
		{
			instCode = new System.Collections.BitArray(
				new bool[] { false, true, false, false, true, false } );

			try
			{
				OperandType check = Checker.Check( this, source );
				SetUp( source, check );
			}
			catch( Exception ex )
			{
				throw ex;
			}
		}	// XOR
	}	// XORクラスの終わり


	// CPAクラス
	internal class CPA : Standard_Instruction, IGR_GR, IGR_ADR, IGR_ADR_XR
	{
		/// <summary>
		/// モデル
		/// </summary>
		public CPA( string[] source, int line ) : base( line )
		{
			// Combines the index 1 bit of the logical group with the index 2 bit of the arithmetic
			// group; CPL adds index 5.
			instCode = new System.Collections.BitArray(
				new bool[] { false, true, true, false, false, false } );

			try
			{
				OperandType check = Checker.Check( this, source );
				SetUp( source, check );
			}
			catch( Exception ex )
			{
				throw ex;
			}
		}	// CPA
	}	// CPAクラスの終わり

	// CPLクラス
	internal class CPL : Standard_Instruction, IGR_GR, IGR_ADR, IGR_ADR_XR
	{
		/// <summary>
		/// モデル
		/// </summary>
		public CPL( string[] source, int line ) : base( line )
		{
			instCode = new System.Collections.BitArray(
				new bool[] { false, true, true, false, false, true } );

			try
			{
				OperandType check = Checker.Check( this, source );
				SetUp( source, check );
			}
			catch( Exception ex )
			{
				throw ex;
			}
		}	// CPL
	}	// CPLクラスの終わり

	#endregion

	#region  転送命令セット
	// STクラス
	internal class ST : Standard_Instruction, IGR_ADR, IGR_ADR_XR
	{
		/// <summary>
		/// モデル
		/// </summary>
		public ST( string[] source, int line ) : base( line )
		{
			// Unlike the arithmetic and logical classes, ST lists no IGR_GR, and the same holds
			// for LAD and the shift classes. Its code has only index 5 set, while LD has no bit
			// set.
			instCode = new System.Collections.BitArray(
				new bool[] { false, false, false, false, false, true } );

			try
			{
				OperandType check = Checker.Check( this, source );
				SetUp( source, check );
			}
			catch( Exception ex )
			{
				throw ex;
			}
		}	// ST
	}	// STクラスの終わり

	// LADクラス
	internal class LAD : Standard_Instruction, IGR_ADR, IGR_ADR_XR
	{
		/// <summary>
		/// モデル
		/// </summary>
		public LAD( string[] source, int line ) : base( line )
		{
			// Only index 4 is set, and LAD lists the same interfaces as ST.
			instCode = new System.Collections.BitArray(
				new bool[] { false, false, false, false, true, false } );

			try
			{
				OperandType check = Checker.Check( this, source );
				SetUp( source, check );
			}
			catch( Exception ex )
			{
				throw ex;
			}
		}	// LAD
	}	// LADクラスの終わり
	#endregion

	#region シフト命令セット
	// SLAクラス
	internal class SLA : Standard_Instruction, IGR_ADR, IGR_ADR_XR
	{
		/// <summary>
		/// モデル
		/// </summary>
		public SLA( string[] source, int line ) : base( line )
		{
			// Index 0 is set only in the shift classes and JPL. Among the shifts, index 4 and
			// index 5 tell the four apart: SLA has neither, SLL has 4, SRA has 5 and SRL has both.
			instCode = new System.Collections.BitArray(
				new bool[] { true, false, false, false, false, false } );

			try
			{
				OperandType check = Checker.Check( this, source );
				SetUp( source, check );
			}
			catch( Exception ex )
			{
				throw ex;
			}
		}	// SLA
	}	// SLAクラスの終わり

	// SLLクラス
	internal class SLL : Standard_Instruction, IGR_ADR, IGR_ADR_XR
	{
		/// <summary>
		/// モデル
		/// </summary>
		public SLL( string[] source, int line ) : base( line )
		{
			instCode = new System.Collections.BitArray(
				new bool[] { true, false, false, false, true, false } );

			try
			{
				OperandType check = Checker.Check( this, source );
				SetUp( source, check );
			}
			catch( Exception ex )
			{
				throw ex;
			}
		}	// SLL
	}	// SLLクラスの終わり

	// SRAクラス
	internal class SRA : Standard_Instruction, IGR_ADR, IGR_ADR_XR
	{
		/// <summary>
		/// モデル
		/// </summary>
		public SRA( string[] source, int line ) : base( line )
		{
			instCode = new System.Collections.BitArray(
				new bool[] { true, false, false, false, false, true } );

			try
			{
				OperandType check = Checker.Check( this, source );
				SetUp( source, check );
			}
			catch( Exception ex )
			{
				throw ex;
			}
		}	// SRA
	}	// SRAクラスの終わり

	// SRLクラス
	internal class SRL : Standard_Instruction, IGR_ADR, IGR_ADR_XR
	{
		/// <summary>
		/// モデル
		/// </summary>
		public SRL( string[] source, int line ) : base( line )
		{
			instCode = new System.Collections.BitArray(
				new bool[] { true, false, false, false, true, true } );

			try
			{
				OperandType check = Checker.Check( this, source );
				SetUp( source, check );
			}
			catch( Exception ex )
			{
				throw ex;
			}
		}	// SRL
	}	// SRLクラスの終わり
	#endregion

	#region 制御命令セット
	// JPLクラス
	internal class JPL : Standard_Instruction, IADR, IADR_XR
	{
		/// <summary>
		/// モデル
		/// </summary>
		public JPL( string[] source, int line ) : base( line )
		{
			// JPL lists only the address interfaces, so the instance carries no register operand.
			// When SetUp takes the ADR or ADR_XR case, the address is read from source[2] and, for
			// ADR_XR, the index register from source[3]. Its code pairs the index 0 bit of the
			// shifts with the index 2 bit of the arithmetic group.
			instCode = new System.Collections.BitArray(
				new bool[] { true, false, true, false, false, false } );

			try
			{
				OperandType check = Checker.Check( this, source );
				SetUp( source, check );
			}
			catch( Exception ex )
			{
				throw ex;
			}
		}	// JPL
	}	// JPLクラスの終わり
	#endregion

}	// namespace EvraLix.Assembler
