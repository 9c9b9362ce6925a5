/*
 * Tests the assembler and the simulator together. Each source is assembled and checked for
 * collected errors, then loaded and stepped until it stops. Registers, flags, output, memory,
 * labels and the stack are compared with hand-computed values. Other cases check the character
 * table, and check that assembly errors carry their line, instruction and message.
 */
using System;
using System.Linq;
using EvraLix.Assembler;
using EvraLix.Commet;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EvraLix.Tests
{
	/// <summary>
	/// Tests in this assembly run one at a time, because the window tests share the system
	/// clipboard, the current directory and the application's open forms.
	/// </summary>
	public class AssemblerTests
	{
		// アセンブルして、エラーがなければ RET で止まるまで実行する
		internal static Commet.Commet Run(string source, out Assembler.Assembler asm)
		{
			asm = new Assembler.Assembler(source);
			asm.Exception_Clear();
			asm.Jikkou();
			Assert.Empty(asm.ExcepCollection);
			Commet.Commet commet = new Commet.Commet();
			commet.Load_Program(asm.Words, asm.MainStart);
			// The 1000-step limit turns a program that never returns into a failed assertion
			// instead of a hung run.
			for(int step = 0; commet.CanForward(); step++)
			{
				Assert.True(step < 1000, "the program does not stop");
				commet.Next_Instruction();
			}
			return commet;
		}

		[Fact]
		public void ProgramWithLiteralsLoopCallStackShiftsAndOutRuns()
		{
			string source =
				"MAIN\tSTART\n" +
				"\tLD\tGR1,=5\n" +
				"\tLD\tGR2,=#0010\n" +
				"\tLD\tGR3,='A'\n" +
				"\tLAD\tGR4,0\n" +
				"\tLAD\tGR5,3\n" +
				"\t; loop\n" +
				"LOOP\tADDA\tGR4,GR1\t; 3 times\n" +
				"\tSUBA\tGR5,=1\n" +
				"\tJNZ\tLOOP\n" +
				"\tST\tGR4,SUM\n" +
				"\tPUSH\t7\n" +
				"\tPOP\tGR6\n" +
				"\tRPUSH\n" +
				"\tLAD\tGR1,0\n" +
				"\tRPOP\n" +
				"\tSLA\tGR2,2\n" +
				"\tSRL\tGR3,1\n" +
				"\tCALL\tSUB\n" +
				"\tOUT\tMSG,LEN\n" +
				"\tCPA\tGR4,=15\n" +
				"\tRET\n" +
				"SUM\tDS\t1\n" +
				"MSG\tDC\t'OK'\n" +
				"LEN\tDC\t2\n" +
				"\tEND\n" +
				"SUB\tSTART\n" +
				"\tLAD\tGR7,1\n" +
				"\tADDA\tGR7,=1\n" +
				"\tRET\n" +
				"\tEND\n";
			Assembler.Assembler asm;
			Commet.Commet commet = Run(source, out asm);

			// GR1 is 5 again because RPOP restores what RPUSH saved. GR2 is #0010 shifted left 2,
			// which is 64, and GR3 is 'A' (#41) shifted right 1, which is #20. GR4 is 5 added 3
			// times, 15, while GR5 counts down to 0, GR6 receives the pushed 7 and GR7 is 1 + 1 in
			// SUB.
			int[] expected = { 65535, 5, 64, 0x20, 15, 0, 7, 2 };
			Assert.Equal(expected, commet.GR.Select(w => w.GetValue()).ToArray());
			Assert.Equal("OK\r\n", commet.Output);
			// The flags come from the final CPA, which compares 15 with 15.
			Assert.True(commet.Zero);
			Assert.False(commet.Sign);
			Assert.False(commet.OF);
			int sum = asm.Tips.First(t => t.LabelName == "SUM").Address;
			Assert.Equal(15, commet.MemAdmin.GetWord(sum).GetValue());
			Assert.Equal(-1, commet.MemAdmin.StackPointer);
		}

		[Fact]
		public void AddaOverflowSetsOverflowAndSign()
		{
			Assembler.Assembler asm;
			Commet.Commet commet = Run("MAIN\tSTART\n\tLD\tGR1,=32767\n\tADDA\tGR1,=1\n\tRET\n\tEND\n", out asm);
			// 32767 + 1 wraps to #8000, which is negative as a signed word, so OF and Sign are
			// both set.
			Assert.Equal(0x8000, commet.GR[1].GetValue());
			Assert.True(commet.OF);
			Assert.True(commet.Sign);
			Assert.False(commet.Zero);
		}

		/// <summary>
		/// Each body runs between MAIN START and RET. CPA sees -1 &lt; 1 and sets Sign, while CPL
		/// sees 65535 &gt; 1 and sets nothing. In jump rows, GR1 is 2 only if the branch was taken,
		/// and the flags stay those of the instruction before the jump, since LAD leaves them
		/// unchanged.
		/// </summary>
		[Theory]
		[InlineData("\tLD\tGR1,=-1\n\tCPA\tGR1,=1\n", 65535, false, true, false)]
		[InlineData("\tLD\tGR1,=-1\n\tCPL\tGR1,=1\n", 65535, false, false, false)]
		[InlineData("\tLAD\tGR1,0\n\tSUBL\tGR1,=1\n", 65535, true, true, false)]
		[InlineData("\tLD\tGR1,=#8000\n\tSRA\tGR1,1\n", 0xC000, false, true, false)]
		[InlineData("\tLD\tGR1,=#4000\n\tSLA\tGR1,1\n", 0, true, false, true)]
		[InlineData("\tLD\tGR1,=#8001\n\tSLL\tGR1,1\n", 2, true, false, false)]
		[InlineData("\tLD\tGR2,=-1\n\tJMI\tNEG\n\tLAD\tGR1,1\n\tRET\nNEG\tLAD\tGR1,2\n", 2, false, true, false)]
		[InlineData("\tLD\tGR2,=1\n\tJMI\tNEG\n\tLAD\tGR1,1\n\tRET\nNEG\tLAD\tGR1,2\n", 1, false, false, false)]
		[InlineData("\tLD\tGR1,=#00FF\n\tAND\tGR1,=#0F0F\n", 0x000F, false, false, false)]
		[InlineData("\tLD\tGR1,=#00FF\n\tOR\tGR1,=#FF00\n", 0xFFFF, false, true, false)]
		[InlineData("\tLD\tGR1,=#00FF\n\tXOR\tGR1,=#00FF\n", 0, false, false, true)]
		[InlineData("\tLD\tGR1,=65535\n\tADDL\tGR1,=1\n", 0, true, false, true)]
		[InlineData("\tLD\tGR2,=32767\n\tADDA\tGR2,=1\n\tJOV\tNEG\n\tLAD\tGR1,1\n\tRET\nNEG\tLAD\tGR1,2\n", 2, true, true, false)]
		[InlineData("\tLAD\tGR2,0\n\tLD\tGR3,GR2\n\tJZE\tNEG\n\tLAD\tGR1,1\n\tRET\nNEG\tLAD\tGR1,2\n", 2, false, false, true)]
		[InlineData("\tJUMP\tNEG\n\tLAD\tGR1,1\n\tRET\nNEG\tNOP\n\tSVC\t0\n\tLAD\tGR1,2\n", 2, false, false, false)]
		public void InstructionSetsRegisterAndFlags(string body, int gr1, bool of, bool sign, bool zero)
		{
			Assembler.Assembler asm;
			Commet.Commet commet = Run("MAIN\tSTART\n" + body + "\tRET\n\tEND\n", out asm);
			Assert.Equal(gr1, commet.GR[1].GetValue());
			Assert.Equal(new[] { of, sign, zero }, new[] { commet.OF, commet.Sign, commet.Zero });
		}

		[Fact]
		public void DcAndDsFillMemoryInOrder()
		{
			Assembler.Assembler asm;
			Commet.Commet commet = Run("MAIN\tSTART\n\tRET\nX\tDC\t'AB',#0010,-1\nY\tDS\t2\n\tEND\n", out asm);
			int x = asm.Tips.First(t => t.LabelName == "X").Address;
			// 'AB' takes one word per character, and #0010 and -1 take one word each. The two DS
			// words are expected to read #FFFF as well.
			int[] expected = { 0x41, 0x42, 0x10, 0xFFFF, 0xFFFF, 0xFFFF };
			Assert.Equal(expected, Enumerable.Range(x, 6).Select(a => commet.MemAdmin.GetWord(a).GetValue()).ToArray());
			// The label table has one entry per word, and words after the first are named label
			// plus offset.
			Assert.Equal(new[] { "X", "X+1", "X+2", "X+3", "Y", "Y+1" }, asm.Tips.Select(t => t.LabelName).ToArray());
		}

		[Fact]
		public void CodeTableHasHalfWidthKatakanaAndRejectsOthers()
		{
			Assert.Equal(0xB1, Characters.Get_CharCode('ｱ'));
			Assert.Equal("ｱ", Characters.Get_Char(0xB1));
			Assert.Throws<CharacterCodeNotFoundException>(() => Characters.Get_CharCode('あ'));
			Assert.Throws<CharacterNotFoundException>(() => Characters.Get_Char(0x80));
		}

		[Theory]
		[InlineData("MAIN\tSTART\n\n\tRET\n\tEND\n", 2, "", "空白行がある")]
		[InlineData("MAIN\tSTART\n\tFOO\tGR1\n\tRET\n\tEND\n", 2, "", "命令が不適切")]
		[InlineData("MAIN\tSTART\n\tLD\tGR9,X\n\tRET\n\tEND\n", 2, "LD", "オペランドエラー")]
		[InlineData("MAIN\tSTART\n\tJUMP\tNOWHERE\n\tRET\n\tEND\n", 2, "", "ラベルが未解決")]
		[InlineData("MAIN\tSTART\nX\tDC\t1\nX\tDC\t2\n\tEND\n", 3, "DC", "ラベルが重複している")]
		public void AssemblyErrorIsCollectedWithItsLine(string source, int line, string inst, string message)
		{
			Assembler.Assembler asm = new Assembler.Assembler(source);
			asm.Exception_Clear();
			asm.Jikkou();
			Assert.All(asm.ExcepCollection.OfType<LogicalException>(), x => Assert.Equal(message, x.Message));
			SyntaxException e = Assert.Single(asm.ExcepCollection.OfType<SyntaxException>());
			Assert.Equal(line, e.Line);
			Assert.Equal(inst, e.Instruction);
			Assert.Equal(message, e.Message);
		}

		[Fact]
		public void MissingEndIsALinkError()
		{
			Assembler.Assembler asm = new Assembler.Assembler("MAIN\tSTART\n\tRET\n");
			asm.Exception_Clear();
			asm.Jikkou();
			// Without END, the only error collected is a logical one.
			LogicalException e = Assert.IsType<LogicalException>(Assert.Single(asm.ExcepCollection));
			Assert.Equal("ENDがない", e.Message);
		}
	}
}
