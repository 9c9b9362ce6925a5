/*
 * Base class for assembler directives. It sets the type to ASSEMBLER, and its SetUp builds the
 * address from source[2] only when Checker chose ADR.
 */
namespace EvraLix.Assembler
{
	/// <summary>
	/// アセンブラ命令の抽象クラス
	/// </summary>
	abstract class AssemblerInstruction : Instruction
	{
		const InstructionType TYPE = InstructionType.ASSEMBLER;
		public AssemblerInstruction(int line)
			: base(line)
		{
			iType = InstructionType.ASSEMBLER;
		}

		/// <summary>
		/// オペランド文字列を解析する
		/// </summary>
		protected virtual void SetUp(string[] source, OperandType oType)
		{
			if (oType == OperandType.ADR)
				adr = new ADR(source[2]);
		}
	}
}
