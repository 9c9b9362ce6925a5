/*
 * Tests the main window by clicking menu items in code, which are located by index, and by
 * inspecting its tabs' editor controls. The cases cover the start tab, save, close and new, menus
 * used with no tab open, and running the selected tab's program. They also cover declining exit,
 * and reading and writing the settings file in the current directory. Windows opened by a menu
 * click are handled from a timer's Tick.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EvraLix.ExecuteInterface;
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
			// Fails unless the window holds exactly one tab control with exactly one page.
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
				// A tab opened from a file is titled with the file name only, not the full path.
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

		[Fact]
		public void FileMenuSavesClosesAndOpensTabs()
		{
			string path = Path.Combine(Path.GetTempPath(), "evralix-files.cas");
			File.WriteAllText(path, "MAIN\tSTART\r\n");
			using(Editor editor = new Editor(path))
			{
				MenuItem file = editor.Menu.MenuItems[0];
				TabControl tabs = editor.Controls.OfType<TabControl>().Single();
				OnlyTab(editor).Controls.OfType<EditorControl>().Single().Text = "\tNOP\r\n";
				file.MenuItems[4].PerformClick();	// 上書き保存
				Assert.Equal("\tNOP\r\n", File.ReadAllText(path));

				file.MenuItems[2].PerformClick();	// 閉じる (saved, so no question)
				Assert.Empty(tabs.TabPages);
				file.MenuItems[0].PerformClick();	// 新規作成
				// The window started from a file, so the first new tab is still numbered 1.
				Assert.Equal("新規1", OnlyTab(editor).Text);
			}
		}

		[Fact]
		public void WithNoTabOpenMenusShortcutsAndSettingsLeaveTheWindowRunning()
		{
			using(Editor editor = new Editor())
			{
				Menu menu = editor.Menu;
				MethodInfo popup = typeof(MenuItem).GetMethod("OnPopup", BindingFlags.NonPublic | BindingFlags.Instance);
				menu.MenuItems[0].MenuItems[2].PerformClick();	// 閉じる
				popup.Invoke(menu.MenuItems[1], new object[]{ EventArgs.Empty });	// 編集
				// With no tab open, Paste is disabled when the Edit menu pops up.
				Assert.False(menu.MenuItems[1].MenuItems[5].Enabled);	// 貼り付け
				menu.MenuItems[1].MenuItems[7].PerformClick();	// 全て選択 (Ctrl+A)
				menu.MenuItems[2].MenuItems[3].PerformClick();	// 表示→標準に戻す
				menu.MenuItems[0].MenuItems[0].PerformClick();	// 新規作成
				// Closing tabs does not reset the counter, so after the closed 新規1 this tab is
				// 新規2.
				Assert.Equal("新規2", OnlyTab(editor).Text);
			}
		}

		[Fact]
		public void ExecuteRunsTheSelectedTabsOwnProgram()
		{
			string path = Path.Combine(Path.GetTempPath(), "evralix-run.cas");
			File.WriteAllText(path, "PGM\tSTART\n\tOUT\tMSG,LEN\n\tRET\nMSG\tDC\t'HELLO'\nLEN\tDC\t5\n\tEND\n");
			string output = null;
			using(Editor editor = new Editor(path))
			using(Timer run = new Timer())
			{
				MenuItem exe = editor.Menu.MenuItems[3];
				TabControl tabs = editor.Controls.OfType<TabControl>().Single();
				// Each tab is assembled separately, with the second tab last. The run below
				// therefore shows whether Execute uses the selected tab or the latest assembly.
				exe.MenuItems[0].PerformClick();	// アセンブル
				editor.Menu.MenuItems[0].MenuItems[0].PerformClick();	// 新規作成
				EditorControl second = tabs.SelectedTab.Controls.OfType<EditorControl>().Single();
				second.Text = "TWO\tSTART\n\tLD\tGR2,V\n\tRET\nV\tDC\t9\n\tEND\n";
				exe.MenuItems[0].PerformClick();
				tabs.SelectedIndex = 0;
				// The timer starts before Execute is clicked, so its Tick can find the execute
				// window once it opens. The Tick runs the program to the end, reads its output and
				// closes the window.
				run.Tick += delegate
				{
					foreach(Form form in Application.OpenForms.OfType<executeForm>().ToList())
					{
						form.Controls.OfType<Button>().Single(b => b.Text == "最後まで").PerformClick();
						output = form.Controls.OfType<Panel_Output>().Single().Controls.OfType<RichTextBox>().Single().Text.Trim();
						form.Close();
					}
				};
				run.Start();
				exe.MenuItems[1].PerformClick();	// 実行

				// 成功した後で、失敗するように書き換えてアセンブルすると、実行できない
				tabs.SelectedIndex = 1;
				// Reassembling with an invalid register disables Execute for this tab, even though
				// an earlier assembly of it succeeded.
				second.Text = "TWO\tSTART\n\tLD\tGR9,V\n\tRET\nV\tDC\t9\n\tEND\n";
				exe.MenuItems[0].PerformClick();
				typeof(MenuItem).GetMethod("OnPopup", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(exe, new object[]{ EventArgs.Empty });
				Assert.False(exe.MenuItems[1].Enabled);
			}
			// HELLO comes from the first tab's program, not from the second tab assembled after
			// it.
			Assert.Equal("HELLO", output);
		}

		[Fact]
		public void EndAnsweredNoKeepsTheWindowAndTheEditedText()
		{
			string path = Path.Combine(Path.GetTempPath(), "evralix-end.cas");
			File.WriteAllText(path, "MAIN\tSTART\r\n");
			using(Editor editor = new Editor(path))
			using(Timer answer = new Timer())
			{
				editor.Show();
				OnlyTab(editor).Controls.OfType<EditorControl>().Single().Text = "\tNOP\r\n";
				// Setting DialogResult on the warning box closes it with No, as if the user had
				// answered.
				answer.Tick += delegate
				{
					foreach(Form box in Application.OpenForms.Cast<Form>().Where(f => f.Text == "警告").ToList())
						box.DialogResult = DialogResult.No;
				};
				answer.Start();
				editor.Menu.MenuItems[0].MenuItems[7].PerformClick();	// 終了
				// Answering No cancels the exit: the window survives and the unsaved text is kept.
				Assert.False(editor.IsDisposed);
				Assert.Equal("\tNOP\r\n", EditedText(OnlyTab(editor)));
			}
		}

		[Fact]
		public void SettingsAreReadAtStartAppliedToTabsAndWrittenOnExit()
		{
			string cwd = Directory.GetCurrentDirectory();
			string dir = Path.Combine(Path.GetTempPath(), "evralix-settings");
			Directory.CreateDirectory(dir);
			Directory.SetCurrentDirectory(dir);
			try
			{
				// The settings file is read from the current directory, hence the temporary
				// directory that the finally block undoes.
				File.WriteAllText("Configure.xml", "<Config><FontName>Courier New</FontName><FontSize>10</FontSize>" +
					"<ForeColor><int>4</int><int>5</int><int>6</int></ForeColor><BackColor><int>1</int><int>2</int><int>3</int></BackColor></Config>");
				using(Editor editor = new Editor())
				{
					EditorControl control = OnlyTab(editor).Controls.OfType<EditorControl>().Single();
					Assert.Equal(Color.FromArgb(1, 2, 3), control.BackColor);
					Assert.Equal(Color.FromArgb(4, 5, 6), control.ForeColor);

					editor.Menu.MenuItems[2].MenuItems[3].PerformClick();	// 表示→標準に戻す
					Assert.Equal(Color.FromArgb(255, 255, 255), control.BackColor);
					editor.Show();
					// Closing the shown window writes the settings back. The reset defaults appear
					// there as font size 12 and colour components of 255.
					editor.Close();
					Assert.True(editor.IsDisposed);
				}
				string written = File.ReadAllText("Configure.xml");
				Assert.Contains("<FontSize>12</FontSize>", written);
				Assert.Contains("<int>255</int>", written);
			}
			finally
			{
				Directory.SetCurrentDirectory(cwd);
			}
		}
	}
}
