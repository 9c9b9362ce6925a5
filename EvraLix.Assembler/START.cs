/*
 * START requires a label and takes either no operand or one address, because it implements INONE
 * and IADR. Checker runs first, so operand errors are reported before a missing label.
 */
using System;
namespace EvraLix.Assembler
{
	/// <summary>
	/// START命令
	/// </summary>
	class START : AssemblerInstruction, IADR, INONE
	{
		public START(string[] source, int line)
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
				label = new Label(source[0]);
			else
				throw new SyntaxException(-1, "START", "スタートにはラベルが必要");
			base.SetUp(source, oType);
		}
	}
}
