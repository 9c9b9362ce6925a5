/*
 * Drives the editor control through its protected keyboard entry points, as window messages would.
 * It checks typing, deletion, undo and redo, clipboard commands and painting. It also checks that
 * shortcuts use the selection and clipboard as they are when the key is pressed.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using Ray.ProgramingCS;
using Xunit;

namespace EvraLix.Tests
{
	public class EditorControlTests
	{
		// キー入力を、ウィンドウから届くときと同じ入口で渡す
		class TypedEditor : EditorControl
		{
			public void Type(string keys)
			{
				foreach(char c in keys)
					OnKeyPress(new KeyPressEventArgs(c));
			}
			public void Press(Keys key)
			{
				// A key is offered to ProcessDialogKey first and reaches OnKeyDown only if it is
				// not handled there.
				if(!ProcessDialogKey(key))
					OnKeyDown(new KeyEventArgs(key));
			}
			public void Shortcut(Keys key)
			{
				Message msg = new Message();
				ProcessCmdKey(ref msg, key);
			}
		}

		[Fact]
		public void TypedKeysReachTheTextAndAreUndone()
		{
			using(TypedEditor editor = new TypedEditor())
			{
				editor.Type("LD");
				editor.Press(Keys.Tab);
				editor.Type("GR1");
				editor.Press(Keys.Return);
				editor.Type("X");
				Assert.Equal("LD\tGR1\r\nX", editor.Text);

				// Left moves the caret before X, Back removes the line break and Delete removes X.
				editor.Press(Keys.Left);
				editor.Press(Keys.Back);
				editor.Press(Keys.Delete);
				Assert.Equal("LD\tGR1", editor.Text);

				// Each RollBack undoes one edit, most recent first, and RollFored reapplies them
				// in order.
				editor.RollBack();
				Assert.Equal("LD\tGR1X", editor.Text);
				editor.RollBack();
				Assert.Equal("LD\tGR1\r\nX", editor.Text);
				editor.RollFored();
				editor.RollFored();
				Assert.Equal("LD\tGR1", editor.Text);

				// 大きさを変えずに描く
				using(System.Drawing.Bitmap shot = new System.Drawing.Bitmap(editor.Width, editor.Height))
				{
					editor.DrawToBitmap(shot, editor.ClientRectangle);
				}
			}
		}

		[Fact]
		public void PasteWithNoTextOnTheClipboardChangesNothing()
		{
			using(TypedEditor editor = new TypedEditor())
			{
				Clipboard.Clear();
				editor.Paste();
				Assert.Equal("", editor.Text);
				// Pasting nothing records no edit, so there is nothing to undo.
				Assert.False(editor.CanRollBack);
			}
		}

		[Fact]
		public void CutCopyPasteAndSelectAllActOnTheText()
		{
			using(TypedEditor editor = new TypedEditor())
			{
				Clipboard.Clear();
				Assert.False(editor.CanPaste);
				editor.Type("AB");
				editor.AllSelected();
				editor.Copy();
				// Right collapses the selection to its end, so the paste appends.
				editor.Press(Keys.Right);
				editor.Paste();
				Assert.Equal("ABAB", editor.Text);

				editor.AllSelected();
				editor.Cut();
				Assert.Equal("", editor.Text);
				Assert.True(editor.CanPaste);
				editor.Paste();
				Assert.Equal("ABAB", editor.Text);
			}
		}

		[Fact]
		public void ShortcutsActOnTheSelectionAndClipboardOfTheirTimeNotOfTheLastRightClick()
		{
			using(Form form = new Form())
			using(TypedEditor editor = new TypedEditor())
			{
				editor.Dock = DockStyle.Fill;
				editor.Parent = form;
				form.Show();
				Clipboard.Clear();
				editor.Type("ER");
				// 何も選択せず、クリップボードも空のまま右クリックメニューを開く
				typeof(ContextMenu).GetMethod("OnPopup", BindingFlags.NonPublic | BindingFlags.Instance)
					.Invoke(editor.ContextMenu, new object[]{ EventArgs.Empty });
				// The menu opened with no selection and an empty clipboard, but the shortcuts
				// below must still copy the whole text and paste it.
				editor.AllSelected();
				editor.Refresh();
				editor.Shortcut(Keys.Control | Keys.C);
				editor.Press(Keys.Right);
				editor.Shortcut(Keys.Control | Keys.V);
				Assert.Equal("ERER", editor.Text);
			}
		}
	}
}
