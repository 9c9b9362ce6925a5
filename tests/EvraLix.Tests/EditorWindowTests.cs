using System.IO;
using System.Linq;
using System.Windows.Forms;
using EvraLix.UserInterface;
using Ray.ProgramingCS;
using Xunit;

namespace EvraLix.Tests
{
	public class EditorWindowTests
	{
		static TabPage OnlyTab(Editor editor)
		{
			TabControl tabs = editor.Controls.OfType<TabControl>().Single();
			return Assert.Single(tabs.TabPages.Cast<TabPage>());
		}

		static string EditedText(TabPage tab)
		{
			return tab.Controls.OfType<EditorControl>().Single().Text;
		}

		[Fact]
		public void StartsWithTheGivenFileOrOneNewTab()
		{
			string path = Path.Combine(Path.GetTempPath(), "evralix-start.cas");
			File.WriteAllText(path, "MAIN\tSTART\r\n\tRET\r\n\tEND\r\n");
			using(Editor editor = new Editor(path))
			{
				TabPage tab = OnlyTab(editor);
				Assert.Equal("evralix-start.cas", tab.Text);
				Assert.Equal("MAIN\tSTART\r\n\tRET\r\n\tEND\r\n", EditedText(tab));
			}
			using(Editor editor = new Editor())
			{
				TabPage tab = OnlyTab(editor);
				Assert.Equal("新規1", tab.Text);
				Assert.Equal("", EditedText(tab));
			}
		}
	}
}
