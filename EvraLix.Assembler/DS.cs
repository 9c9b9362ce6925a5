/*
 * DS takes exactly one operand, the number of words to reserve, plus an optional label. The count
 * is either '#' with four hex digits or a decimal from 0 to 65535; zero is accepted.
 */
using System;
namespace EvraLix.Assembler
{
	/// <summary>
	/// DS命令
	/// </summary>
	class DS : AssemblerInstruction
	{
		int length;
		public DS(string[] source, int line)
			: base(line)
		{
			try
			{
				SetUp(source);
			}
			catch (System.Exception e)
			{
				throw e;
			}
		}

		private void SetUp(string[] source)
		{
			if (source[2] != "" && source[3] == "" && source[4] == "")
			{
				if (source[0] != "")
					label = new Label(source[0]);
				string s = source[2];
				if (s[0] == '#')
				{
					// Example: "#0010" gives 16, while "#10" is rejected because of its length.
					if (s.Length != 5)
						throw new System.Exception("16進数は４桁で記述");
					try
					{
						length = int.Parse(s.Substring(1, 4), System.Globalization.NumberStyles.HexNumber);
					}
					catch (System.Exception)
					{
						throw new System.Exception("不適切な文字が含まれている");
					}
				}
				else
				{
					// A non-numeric count makes int.Parse throw its own exception, and that
					// message is what Instructions records.
					length = int.Parse(s, System.Globalization.NumberStyles.Integer);
					if (length < 0 || length > 65535)
						throw new System.Exception("0000~FFFFの範囲を超える");
				}
			}
			else
				throw new System.Exception("オペランドが不正");
		}

		public int Length
		{
			get
			{
				return length;
			}
		}
	}
}
