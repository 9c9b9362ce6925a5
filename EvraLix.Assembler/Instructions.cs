/*
 * Turns the rows from SourceRows into Instruction objects, one slot per row and in the same order.
 * Each row is flattened into a five-string array of label, mnemonic and three argument fields,
 * which is the index layout that Checker and every instruction constructor read. The mnemonic
 * picks the class by an exact, case-sensitive match. Errors are recorded rather than thrown: an
 * unknown mnemonic, or any exception from a constructor, goes into Exception_Collection as a
 * SyntaxException with the row's line, and that slot is left null. Assembler checks the collection
 * and stops before Programs when it is non-empty.
 */
using System.Collections;
using System;
namespace EvraLix.Assembler
{
	/// <summary>
	/// 命令列（Instructionの配列）
	/// </summary>
	public class Instructions
	{
		private Instruction[] insts;
		public Instruction[] Insts
		{
			get
			{
				return insts;
			}
		}
		public Instructions(SourceRows rows)
		{
			insts = Get_Instructions(rows);
		}

		/// <summary>
		/// SourceRowから、命令を列挙したInstruction配列を得る
		/// </summary>
		/// <param name="rows">SourceRows</param>
		public Instruction[] Get_Instructions(SourceRows rows)
		{
			// The array has the same length as rows even when some rows fail, so its indexes still
			// match the rows.
			Instruction[] arInsts = new Instruction[rows.Length];

			// An empty source is reported once, with line -1 because no row exists, and an empty
			// array is returned.
			if (arInsts.Length == 0)
				Exception_Collection.Add(new SyntaxException(-1, "", "有効な命令がありません"));

			for (int i = 0; i < arInsts.Length; i++)
			{
				// source[0] is the label, source[1] the mnemonic and source[2] to source[4] the
				// arguments. Checker and DC test unused fields against "", so absent arguments are
				// expected as empty strings.
				ArrayList arWork = new ArrayList();
				arWork.Add(rows[i].Label);
				arWork.Add(rows[i].Instruction);
				arWork.Add(rows[i].Arg1);
				arWork.Add(rows[i].Arg2);
				arWork.Add(rows[i].Arg3);
				string[] source = (string[])arWork.ToArray(typeof(string));

				try
				{
					switch (rows[i].Instruction)
					{
						case "LD":
							arInsts[i] = new EvraLix.Assembler.LA_Word_Pairs.LD(source, rows[i].Line);
							break;
						case "ST":
							arInsts[i] = new EvraLix.Assembler.LA_Word_Pairs.ST(source, rows[i].Line);
							break;
						case "LAD":
							arInsts[i] = new EvraLix.Assembler.LA_Word_Pairs.LAD(source, rows[i].Line);
							break;
						case "ADDA":
							arInsts[i] = new EvraLix.Assembler.LA_Word_Pairs.ADDA(source, rows[i].Line);
							break;
						case "ADDL":
							arInsts[i] = new EvraLix.Assembler.LA_Word_Pairs.ADDL(source, rows[i].Line);
							break;
						case "SUBA":
							arInsts[i] = new EvraLix.Assembler.LA_Word_Pairs.SUBA(source, rows[i].Line);
							break;
						case "SUBL":
							arInsts[i] = new EvraLix.Assembler.LA_Word_Pairs.SUBL(source, rows[i].Line);
							break;
						case "AND":
							arInsts[i] = new EvraLix.Assembler.LA_Word_Pairs.AND(source, rows[i].Line);
							break;
						case "OR":
							arInsts[i] = new EvraLix.Assembler.LA_Word_Pairs.OR(source, rows[i].Line);
							break;
						case "XOR":
							arInsts[i] = new EvraLix.Assembler.LA_Word_Pairs.XOR(source, rows[i].Line);
							break;
						case "CPA":
							arInsts[i] = new EvraLix.Assembler.LA_Word_Pairs.CPA(source, rows[i].Line);
							break;
						case "CPL":
							arInsts[i] = new EvraLix.Assembler.LA_Word_Pairs.CPL(source, rows[i].Line);
							break;
						case "SLA":
							arInsts[i] = new EvraLix.Assembler.LA_Word_Pairs.SLA(source, rows[i].Line);
							break;
						case "SLL":
							arInsts[i] = new EvraLix.Assembler.LA_Word_Pairs.SLL(source, rows[i].Line);
							break;
						case "SRA":
							arInsts[i] = new EvraLix.Assembler.LA_Word_Pairs.SRA(source, rows[i].Line);
							break;
						case "SRL":
							arInsts[i] = new EvraLix.Assembler.LA_Word_Pairs.SRL(source, rows[i].Line);
							break;
						case "JPL":
							arInsts[i] = new EvraLix.Assembler.LA_Word_Pairs.JPL(source, rows[i].Line);
							break;
						case "JMI":
							arInsts[i] = new EvraLix.Assembler.LA_Word_Pairs.JMI(source, rows[i].Line);
							break;
						case "JNZ":
							arInsts[i] = new EvraLix.Assembler.LA_Word_Pairs.JNZ(source, rows[i].Line);
							break;
						case "JZE":
							arInsts[i] = new EvraLix.Assembler.LA_Word_Pairs.JZE(source, rows[i].Line);
							break;
						case "JOV":
							arInsts[i] = new EvraLix.Assembler.LA_Word_Pairs.JOV(source, rows[i].Line);
							break;
						case "JUMP":
							arInsts[i] = new EvraLix.Assembler.LA_Word_Pairs.JUMP(source, rows[i].Line);
							break;
						case "PUSH":
							arInsts[i] = new EvraLix.Assembler.LA_Word_Pairs.PUSH(source, rows[i].Line);
							break;
						case "POP":
							arInsts[i] = new EvraLix.Assembler.LA_Word_Pairs.POP(source, rows[i].Line);
							break;
						case "CALL":
							arInsts[i] = new EvraLix.Assembler.LA_Word_Pairs.CALL(source, rows[i].Line);
							break;
						case "RET":
							arInsts[i] = new EvraLix.Assembler.LA_Word_Pairs.RET(source, rows[i].Line);
							break;
						case "SVC":
							arInsts[i] = new EvraLix.Assembler.LA_Word_Pairs.SVC(source, rows[i].Line);
							break;
						case "NOP":
							arInsts[i] = new EvraLix.Assembler.LA_Word_Pairs.NOP(source, rows[i].Line);
							break;
						case "START":
							arInsts[i] = new START(source, rows[i].Line);
							break;
						case "END":
							arInsts[i] = new END(source, rows[i].Line);
							break;
						case "DS":
							arInsts[i] = new DS(source, rows[i].Line);
							break;
						case "DC":
							arInsts[i] = new DC(source, rows[i].Line);
							break;
						case "IN":
							arInsts[i] = new IN(source, rows[i].Line);
							break;
						case "OUT":
							arInsts[i] = new OUT(source, rows[i].Line);
							break;
						case "RPUSH":
							arInsts[i] = new RPUSH(source, rows[i].Line);
							break;
						case "RPOP":
							arInsts[i] = new RPOP(source, rows[i].Line);
							break;
						// No class matches, e.g. a lowercase "ld" or a misspelt mnemonic; the
						// error has an empty instruction name and the slot stays null.
						default:
							Exception_Collection.Add(new SyntaxException(rows[i].Line, "", "命令が不適切"));
							break;
					}
				}
				catch (System.Exception e)
				{
					// The new SyntaxException carries this row's line and mnemonic with the thrown
					// message. This includes START's missing-label error, which was thrown with
					// line -1.
					Exception_Collection.Add(new SyntaxException(rows[i].Line, rows[i].Instruction, e.Message));
				}
			}
			return arInsts;
		}
	}
}
