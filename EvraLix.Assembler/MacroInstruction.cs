/*
 * Base class for macro instructions. It sets the instruction type to MACRO and keeps a bit pattern
 * that each subclass sets as its instruction code, and its SetUp only checks the optional label.
 * IN implements only ILABEL_LABEL, so Checker accepts it only with two label operands, which it
 * stores as Input and InputLength.
 */
using System.Collections;
namespace EvraLix.Assembler
{
	/// <summary>
	/// マクロ命令の抽象クラス
	/// 命令の抽象クラス継承
	/// </summary>
	abstract class MacroInstruction : Instruction
	{
		const InstructionType TYPE = InstructionType.MACRO;
		protected BitArray instCode;

		public MacroInstruction(int line)
			: base(line)
		{
			iType = InstructionType.MACRO;
		}

		/// <summary>
		///オペランド文字列を解析する
		/// </summary>
		protected virtual void SetUp(string[] source, OperandType oType)
		{
			try
			{
				if (source[0] != "")
					label = new Label(source[0]);
			}
			catch (System.Exception e)
			{
				throw e;
			}
		}

		/// <summary>
		/// 命令コードのビット列を返す
		/// </summary>
		public BitArray Get_InstractionCode()
		{
			return instCode;
		}
	}

	/// <summary>
	/// IN命令
	/// </summary>
	class IN : MacroInstruction, ILABEL_LABEL
	{
		Label input;
		Label inputLength;
		public IN(string[] source, int line)
			: base(line)
		{
			instCode = new BitArray(new bool[] { true, true, true, false, false, false });
			try
			{
				OperandType otype = Checker.Check(this, source);
				SetUp(source, otype);
				if (otype == OperandType.LABEL_LABEL)
				{
					input = new Label(source[2]);
					inputLength = new Label(source[3]);
				}
			}
			catch (System.Exception e)
			{
				throw e;
			}
		}

		public Label Input
		{
			get
			{
				return input;
			}
		}

		public Label InputLength
		{
			get
			{
				return inputLength;
			}
		}

	}
}
