/*
 * END accepts no operands, since it implements only INONE, and no label. Checker runs first, so an
 * operand error is reported before a label error.
 */
using System;
namespace EvraLix.Assembler
{
	/// <summary>
	/// END命令
	/// </summary>
	class END : AssemblerInstruction, INONE
	{
		public END(string[] source, int line)
			: base(line)
		{
			try
			{
				OperandType otype = Checker.Check(this, source);
				SetUp(source, otype);
			}
			catch (System.Exception e)
			{
				throw e;
			}
		}

		protected override void SetUp(string[] source, OperandType oType)
		{
			if (source[0] != "")
				throw new System.Exception("ENDにはラベルは付けられない");
			base.SetUp(source, oType);
		}
	}
}
