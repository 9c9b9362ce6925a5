/*
 * Parses the operand list of DC into ValueList. Each comma-separated item becomes integers (one
 * character code per character of a quoted string, or a number written as #hhhh or in decimal) or,
 * for an item that starts with an uppercase letter, the label text as a string. SetUp runs a small
 * state machine over source[2] in which at most one mode flag is set at a time, and a comma ends
 * the current item. Format errors are thrown, while unknown characters inside strings are recorded
 * and parsing goes on.
 */
using System;
using System.Collections;
using System.Text;
using System.Globalization;

namespace EvraLix.Assembler
{
	/// <summary>
	/// DC命令
	/// </summary>
	class DC : AssemblerInstruction
	{
		object[] list;

		public DC(string[] source, int line)
			: base(line)
		{
			try
			{
				SetUp(source, false);
			}
			catch (System.Exception e)
			{
				throw e;
			}
		}

		public DC(string[] source, int line, bool bCon)
			: base(line)
		{
			try
			{
				SetUp(source, bCon);
			}
			catch (System.Exception e)
			{
				throw e;
			}
		}

		/// <summary>
		/// DCかDCONなのか、それぞれのオペランドの型を判定して、
		/// 正当なオペランドなのかチェックする
		/// </summary>
		private void SetUp(string[] source, bool bCon)
		{
			// With bCon the label is stored without the usual check, even when it is empty;
			// otherwise the label is optional but must be valid.
			if (bCon)
				label = new Label(source[0], true);
			else if (source[0] != "")
				label = new Label(source[0]);

			/*------------------*/
			/* 各オペランドの型 */
			/*------------------*/
			bool bString = false;
			bool bHex = false;
			bool bDeci = false;
			bool bLabel = false;
			bool bClose = false;

			string target = source[2];
			StringBuilder work = new StringBuilder();
			ArrayList arValues = new ArrayList();

			// Example: "'AB',#0010,5,LBL" yields 65, 66, 16, 5 and "LBL".
			for (int i = 0; i < target.Length; i++)
			{
				// Between items, characters that start no item, such as spaces, commas or
				// lowercase letters, are skipped.
				if (!bString && !bHex && !bDeci && !bLabel)
				{
					//文字列
					if (target[i] == '\'')
					{
						bString = true;
						// bClose records whether the current text item has seen its closing quote.
						bClose = false;
					}
					//16進数
					if (target[i] == '#')
					{
						// The '#' itself is not kept; only the digits after it are collected.
						bHex = true;
					}
					//10進数
					if (char.IsDigit(target[i]) || target[i] == '-')
					{
						bDeci = true;
						work.Append(target[i]);
					}
					//ラベル
					if (char.IsUpper(target[i]))
					{
						bLabel = true;
						work.Append(target[i]);
					}
				}
				//文字列処理
				else if (bString && !bHex && !bDeci && !bLabel)
				{
					if (target[i] == '\'')
					{
						// A closing quote with nothing before it, as in "''", is an error.
						if (work.Length == 0)
							throw new System.Exception("オペランドに空の文字がある");
						try
						{
							for (int j = 0; j < work.Length; j++)
								arValues.Add(Characters.Get_CharCode(work[j]));
						}
						catch (CharacterCodeNotFoundException e)
						{
							// A character missing from the code table is recorded as a
							// SyntaxException for this line. The characters before it stay in the
							// list, the rest of this string is dropped, and parsing goes on.
							Exception_Collection.Add(new SyntaxException(Line, "DC", e.Message));
						}
						work = new StringBuilder();
						// String mode stays on after the closing quote; the next comma, seen with
						// an empty buffer, is what ends it.
						bClose = true;
					}
					else if (target[i] == ',')// ' で閉じてない ,
					{
						// A comma before the closing quote, as in "'A,B'", throws.
						if (work.Length != 0)
							throw new System.Exception("オペランドに対応する ' がない");
						bString = false;
					}
					else
						work.Append(target[i]);
				}
				//16進数処理
				else if (!bString && bHex && !bDeci && !bLabel)
				{
					if (target[i] == ',')
					{
						bHex = false;
						// Exactly four hex digits are required, so "#10" throws while "#0010"
						// gives 16.
						if (work.Length != 4)
							throw new System.Exception("16進数が #FFFF の形式でない");
						try
						{
							arValues.Add(int.Parse(work.ToString(), NumberStyles.HexNumber));
							work = new StringBuilder();
						}
						catch
						{
							throw new System.Exception("数値が不正");
						}
					}
					else
						work.Append(target[i]);
				}
				//10進数処理
				else if (!bString && !bHex && bDeci && !bLabel)
				{
					if (target[i] == ',')
					{
						bDeci = false;
						try
						{
							// Decimal items have no range check here, so "-1" is stored as -1.
							arValues.Add(int.Parse(work.ToString()));
							work = new StringBuilder();
						}
						catch
						{
							throw new System.Exception("数値が不正");
						}
					}
					else
						work.Append(target[i]);
				}
				//ラベル処理
				else if (!bString && !bHex && !bDeci && bLabel)
				{
					if (target[i] == ',')
					{
						bLabel = false;
						try
						{
							arValues.Add(work.ToString());
							work = new StringBuilder();
						}
						catch
						{
							throw new System.Exception("ラベルの形式が不正");
						}
					}
					else
						work.Append(target[i]);
				}
				else
				{
					throw new System.Exception("オペランドが不適切");
				}
			}

			//' とか #FFFF とか １０進数 だけじゃない
			if (!bString && !bHex && !bDeci && !bLabel)
			{
				// Reaching the end with no item open means the operand was empty or ended after a
				// comma, e.g. "'A',".
				throw new System.Exception("オペランドの構文が不適切");
			}
			else if (bString && !bHex && !bDeci && !bLabel)
			{
				//最後が ' で終わっていない
				if (target[target.Length - 1] != '\'')
					throw new System.Exception("対応する ' がない");
				// The last item is a string, so it must end with a quote, have nothing pending and
				// have been closed at least once.
				if (work.Length != 0)
					throw new System.Exception("文字が空");
				if (!bClose)
					throw new System.Exception("構文に問題がある");
			}
			else if (!bString && bHex && !bDeci && !bLabel)
			{
				if (work.Length != 4)
					throw new System.Exception("16進数が #FFFF の形式でない");
				try
				{
					arValues.Add(int.Parse(work.ToString(), NumberStyles.HexNumber));
				}
				catch
				{
					throw new System.Exception("数値が不正");
				}
			}
			else if (!bString && !bHex && bDeci && !bLabel)
			{
				try
				{
					arValues.Add(int.Parse(work.ToString()));
				}
				catch
				{
					throw new System.Exception("数値が不正");
				}
			}
			else if (!bString && !bHex && !bDeci && bLabel)
			{
				// A trailing label is kept as text, without a check against the label rules.
				arValues.Add(work.ToString());
			}
			else
				throw new System.Exception("オペランドが不適切");

			list = (object[])arValues.ToArray(typeof(object));
		}

		public object[] ValueList
		{
			get
			{
				return list;
			}
		}
	}
}
