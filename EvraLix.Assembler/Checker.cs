/*
 * Picks a row's operand type from which of source[2], source[3] and source[4] are non-empty and
 * which marker interfaces the instruction implements, then checks the operand text. It throws when
 * no test matches. Within a group, the first test that passes wins.
 */
using System;
namespace EvraLix.Assembler
{
	///<summary>
	///オペランドが正当かをチェックするクラス
	///</summary>
	class Checker
	{
		public static OperandType Check(Instruction inst, string[] source)
		{
			if (source[2] == "" && source[3] == "" && source[4] == "")
			{
				if (inst is INONE)
					return OperandType.NONE;
			}
			else if (source[2] != "" && source[3] == "" && source[4] == "")
			{
				// An instruction that implements both IADR and IGR would take "GR1" as ADR,
				// because IsADR accepts any valid label.
				if (inst is IADR && ADR.IsADR(source[2]))
					return OperandType.ADR;
				if (inst is IGR && GR.IsGR(source[2]))
					return OperandType.GR;
			}
			else if (source[2] != "" && source[3] != "" && source[4] == "")
			{
				if (inst is IGR_GR && GR.IsGR(source[2]) && GR.IsGR(source[3]))
					return OperandType.GR_GR;
				if (inst is IGR_ADR && GR.IsGR(source[2]) && ADR.IsADR(source[3]))
					return OperandType.GR_ADR;
				if (inst is IADR_XR && ADR.IsADR(source[2]) && XR.IsXR(source[3]))
					return OperandType.ADR_XR;
				if (inst is ILABEL_LABEL && Label.IsLabel(source[2]) && Label.IsLabel(source[3]))
					return OperandType.LABEL_LABEL;
			}
			else if (source[2] != "" && source[3] != "" && source[4] != "")
			{
				if (inst is IGR_ADR_XR && GR.IsGR(source[2]) && ADR.IsADR(source[3]) && XR.IsXR(source[4]))
					return OperandType.GR_ADR_XR;
			}
			throw new System.Exception("オペランドエラー");
		}
	}
}
