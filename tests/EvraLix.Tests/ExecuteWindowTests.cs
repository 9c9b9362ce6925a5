/*
 * Assembles a small loop that prints HI and opens the execute window on its words, start address,
 * source and labels. It then steps the program, runs it to the end and reloads it, checking the
 * source line, program register, output and button state after each.
 */
using System.Linq;
using System.Windows.Forms;
using EvraLix.ExecuteInterface;
using Xunit;

namespace EvraLix.Tests
{
	public class ExecuteWindowTests
	{
		const string Source =
			"MAIN\tSTART\n\tLAD\tGR1,0\n\tLD\tGR2,=2\nLOOP\tADDA\tGR1,=1\n\tSUBA\tGR2,=1\n\tJNZ\tLOOP\n" +
			"\tOUT\tMSG,LEN\n\tRET\nMSG\tDC\t'HI'\nLEN\tDC\t2\n\tEND\n";

		static Button ButtonOf(Form form, string text)
		{
			return form.Controls.OfType<Button>().Single(b => b.Text == text);
		}

		[Fact]
		public void StepsAndRunsTheAssembledProgramInItsPanels()
		{
			Assembler.Assembler asm = new Assembler.Assembler(Source);
			asm.Exception_Clear();
			asm.Jikkou();
			using(executeForm form = new executeForm(asm.Words, asm.MainStart, asm.Source, asm.Tips))
			{
				form.Show();
				Application.DoEvents();
				Panel_Source_Control source = form.Controls.OfType<Panel_Source>().Single().Controls.OfType<Panel_Source_Control>().Single();
				Label pr = form.Controls.OfType<Panel_ProgramRegister>().Single().Controls.OfType<Label>().Single();
				Assert.Equal(1, source.CurrentColumn);

				ButtonOf(form, "次へ").PerformClick();
				Application.DoEvents();
				Assert.Equal(2, source.CurrentColumn);
				Assert.Equal("2", pr.Text);

				ButtonOf(form, "最後まで").PerformClick();
				Application.DoEvents();
				RichTextBox output = form.Controls.OfType<Panel_Output>().Single().Controls.OfType<RichTextBox>().Single();
				Assert.Equal("HI", output.Text.Trim());
				Assert.Equal(7, source.CurrentColumn);
				// Once the program has finished, Next is disabled.
				Assert.False(ButtonOf(form, "次へ").Enabled);

				ButtonOf(form, "再ロード").PerformClick();
				Assert.Equal(1, source.CurrentColumn);
				Assert.Equal("", output.Text);
				// Reload returns the source line to 1, clears the output and enables Next again.
				Assert.True(ButtonOf(form, "次へ").Enabled);
				form.Close();
			}
		}
	}
}
