/*
 * Checks that register values redraw in the display style chosen for all rows or for one register.
 * It also checks that the variable panel shows the first eleven label entries until another list
 * is chosen.
 */
using System.Linq;
using System.Windows.Forms;
using EvraLix.Assembler;
using EvraLix.ExecuteInterface;
using Xunit;

namespace EvraLix.Tests
{
	public class PanelTests
	{
		[Fact]
		public void RegisterValuesRedrawInTheChosenStyles()
		{
			using(Panel_GR panel = new Panel_GR())
			{
				Word[] gr = Enumerable.Range(0, 8).Select(i => (Word)new WordSimple(i == 1 ? 0x41 : 0xFFFF)).ToArray();
				panel.Update(gr);
				DomainUpDown[] styles = panel.Controls.OfType<DomainUpDown>().ToArray();
				// The text boxes after the first eight hold the values, and the default style
				// shows binary in four-bit groups.
				TextBox[] values = panel.Controls.OfType<TextBox>().Skip(8).ToArray();
				Assert.Equal("1111 1111 1111 1111 ", values[0].Text);

				// Style box 0 applies to every row and box i + 1 to register i alone, so GR2 keeps
				// the signed decimal chosen for all rows.
				styles[0].SelectedIndex = (int)STYLE.SDEC;		// all rows
				Assert.Equal(new[] { "-1", "65" }, new[] { values[0].Text, values[1].Text });
				styles[1 + 1].SelectedIndex = (int)STYLE.CHAR;	// GR1 only
				styles[1 + 0].SelectedIndex = (int)STYLE.HEX;	// GR0 only
				Assert.Equal(new[] { "0xFFFF", "'A'", "-1" }, new[] { values[0].Text, values[1].Text, values[2].Text });
			}
		}

		[Fact]
		public void FirstElevenLabelsAreTracedUntilOthersAreChosen()
		{
			Assembler.Assembler asm = new Assembler.Assembler("MAIN\tSTART\n\tRET\nBUF\tDS\t12\nLEN\tDC\t3\n\tEND\n");
			asm.Exception_Clear();
			asm.Jikkou();
			Commet.Commet commet = new Commet.Commet();
			commet.Load_Program(asm.Words, asm.MainStart);
			using(Panel_Variable panel = new Panel_Variable(asm.Tips))
			{
				panel.Update(commet.MemAdmin.Memory);
				TextBox[] boxes = panel.Controls.OfType<TextBox>().ToArray();
				Assert.Equal("BUF+10", boxes[10].Text);
				Assert.True(panel.Controls.OfType<Button>().Single().Enabled);

				panel.Change_Target(new[] { asm.Tips.Last() });
				// After only LEN is chosen, box 0 names it, box 11 shows its value 3 in binary and
				// the other name boxes are empty.
				Assert.Equal(new[] { "LEN", "0000 0000 0000 0011 " }, new[] { boxes[0].Text, boxes[11].Text });
				Assert.Equal("", boxes[1].Text);
			}
		}
	}
}
