/*
 * Defines the stack, call and miscellaneous instructions. They differ only in their six-bit opcode
 * and in the marker interfaces that state the accepted operands: PUSH, CALL and SVC take an
 * address with an optional index register, POP takes one general register, and RET and NOP take
 * none. Each constructor sets instCode before Checker.Check validates the source and SetUp applies
 * the chosen operand form, so the opcode is in place for everything that follows.
 */
using System;
using System.Collections;

namespace EvraLix.Assembler.LA_Word_Pairs
{
	internal class PUSH : Standard_Instruction, IADR, IADR_XR
	{
		public PUSH(string[] source, int line) : base(line)
		{
			// Bits 13 to 8 of the instruction word become 110000, because element 0 lands in bit
			// 13.
			instCode = new BitArray(new bool[]{true, true, false, false, false, false});

			//命令チェック
			try
			{
				OperandType type = Checker.Check(this, source);
				SetUp(source, type);
			}
			catch(Exception e)
			{
				throw e;
			}
		}
	}

	internal class CALL : Standard_Instruction, IADR, IADR_XR
	{
		public CALL(string[] source, int line) : base(line)
		{
			instCode = new BitArray(new bool[]{true, true, false, false, true, false});

			//命令チェック
			try
			{
				OperandType type = Checker.Check(this, source);
				SetUp(source, type);
			}
			catch(Exception e)
			{
				throw e;
			}
		}
	}

    internal class SVC : Standard_Instruction, IADR, IADR_XR
	{
		public SVC(string[] source, int line) : base(line)
		{
			instCode = new BitArray(new bool[]{true, true, false, true, false, false});

			//命令チェック
			try
			{
				OperandType type = Checker.Check(this, source);
				SetUp(source, type);
			}
			catch(Exception e)
			{
				throw e;
			}
		}
	}

	/// <summary>
	/// POP implements only IGR, so a source line with an address operand does not match its
	/// accepted forms.
	/// </summary>
	internal class POP : Standard_Instruction, IGR
	{
		public POP(string[] source, int line) : base(line)
		{
			instCode = new BitArray(new bool[]{true, true, false, false, false, true});

			//命令チェック
			try
			{
				OperandType type = Checker.Check(this, source);
				SetUp(source, type);
			}
			catch(Exception e)
			{
				throw e;
			}
		}
	}

	/// <summary>
	/// RET and NOP implement INONE, so operands are expected to be absent.
	/// </summary>
	internal class RET : Standard_Instruction, INONE
	{
		public RET(string[] source, int line) : base(line)
		{
			instCode = new BitArray(new bool[]{true, true, false, false, true, true});

			//命令チェック
			try
			{
				OperandType type = Checker.Check(this, source);
				SetUp(source, type);
			}
			catch(Exception e)
			{
				throw e;
			}
		}
	}

	internal class NOP : Standard_Instruction, INONE
	{
		public NOP(string[] source, int line) : base(line)
		{
			// NOP's opcode 110101 fills bits 13 to 8.
			instCode = new BitArray(new bool[]{true, true, false, true, false, true});

			//命令チェック
			try
			{
				OperandType type = Checker.Check(this, source);
				SetUp(source, type);
			}
			catch(Exception e)
			{
				throw e;
			}
		}
	}
}
