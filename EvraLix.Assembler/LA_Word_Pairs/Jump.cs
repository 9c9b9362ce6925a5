/*
 * Defines five jump instructions that accept an address operand, with or without an index
 * register. Each constructor first fixes its six-bit opcode in instCode, then asks Checker.Check
 * which operand form the source text uses and passes that form to SetUp. The order matters because
 * SetUp runs on a fully built instruction. The marker interfaces IADR and IADR_XR declare the
 * operand forms the instruction accepts.
 */
using System;
using System.Collections;

namespace EvraLix.Assembler.LA_Word_Pairs
{
	internal class JMI : Standard_Instruction, IADR, IADR_XR
	{
		public JMI(string[] source, int line) : base(line)
		{
			// The first element becomes the highest opcode bit. WordInstruction copies instCode[i]
			// to word[13-i], so JMI puts 101001 in bits 13 down to 8.
			instCode = new BitArray(new bool[]{true, false, true, false, false, true});

			//命令チェック
			try
			{
				// The returned OperandType tells SetUp whether an index register follows the
				// address.
				OperandType type = Checker.Check(this, source);
				SetUp(source, type);
			}
			catch(Exception e)
			{
				throw e;
			}
		}
	}

	internal class JNZ : Standard_Instruction, IADR, IADR_XR
	{
		public JNZ(string[] source, int line) : base(line)
		{
			instCode = new BitArray(new bool[]{true, false, true, false, true, false});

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

	internal class JZE : Standard_Instruction, IADR, IADR_XR
	{
		public JZE(string[] source, int line) : base(line)
		{
			instCode = new BitArray(new bool[]{true, false, true, false, true, true});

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

	internal class JOV : Standard_Instruction, IADR, IADR_XR
	{
		public JOV(string[] source, int line) : base(line)
		{
			instCode = new BitArray(new bool[]{true, false, true, true, false, false});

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

	internal class JUMP : Standard_Instruction, IADR, IADR_XR
	{
		public JUMP(string[] source, int line) : base(line)
		{
			instCode = new BitArray(new bool[]{true, false, true, true, false, true});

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
