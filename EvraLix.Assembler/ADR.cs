/*
 * Parses one address operand into one of three shapes: a label, a plain number (decimal, or hex
 * after '#'), or an '=' literal (=#hhhh, =decimal, or a quoted string). IsADR is the checking pass
 * that Checker runs before the constructor is used, so the constructor expects a non-empty string
 * and, for '=' forms, at least two characters. The parsed parts go to IntValue (the number, else
 * -1), Value (the number's or literal's text), IsLabel (true for labels and for every '=' literal)
 * and Label_ (the original text, left empty for plain numbers).
 */
namespace EvraLix.Assembler
{
	/// <summary>
	/// アドレスを表すクラス
	/// </summary>
	public class ADR
	{
		private string adr = "";
		private bool isLabel = false;
		private string val = "";
		private int iVal = -1; // IntegerValue
		public ADR(string adr)

		{
			if (adr[0] == '=')
			{
				if (adr[1] == '#' && adr.Length == 6)
				{
					try
					{
						// Example: "=#00FF" parses the four digits after "=#" to 255.
						iVal = int.Parse(adr.Substring(2, 4), System.Globalization.NumberStyles.HexNumber);
						val = adr.Substring(1, 5); //=#1234  のとき valは  #1234になる
						this.adr = adr;
						isLabel = true;
					}
					catch (System.Exception)
					{
						throw new System.Exception("Adrの書式に問題");
					}
				}
				else if (char.IsDigit(adr[1]) || adr[1] == '-')
				{
					try
					{
						iVal = int.Parse(adr.Substring(1));
						val = adr.Substring(1);
						isLabel = true;
						this.adr = adr;
						// The range -32768 to 65535 covers both the signed and the unsigned 16-bit
						// ranges; the exception is rethrown with the format message, so no object
						// is returned.
						if (iVal < -32768 || iVal > 65535)
							throw new System.Exception();
					}
					catch (System.Exception)
					{
						throw new System.Exception("Adrの書式に問題");
					}
					//文字列
				}
				else
				{
					try
					{
						if (adr[1] != '\'')
							throw new System.Exception();
						if (adr[adr.Length - 1] == '\'')
						{
							// Example: "='A'" has length 4 and passes, while "=''" has length 3
							// and is rejected; Value keeps the quotes, so "='A'" gives "'A'".
							if (adr.Length <= 3)
								throw new System.Exception();
							val = adr.Substring(1, adr.Length - 1);
							isLabel = true;
							this.adr = adr;
						}
						else
							throw new System.Exception();
					}
					catch (System.Exception)
					{
						throw new System.Exception("Adrの書式に問題");
					}
				}
			}
			else
			{
				///本来の文字列
				if (Label.IsLabel(adr))
				{
					// A label keeps IntValue -1 and an empty Value; its name can only be read
					// through Label_.
					this.adr = adr;
					isLabel = true;
					return;
				}

				try
				{
					if (adr[0] == '#') // 先頭に付けている16進数　入力するときはただの#だったけれど　内部では　16進数として使われている
					{
						// There is no length check here; IsADR is what limits '#' addresses to
						// four hex digits. Example: "#8000" gives 32768.
						iVal = int.Parse(adr.Substring(1), System.Globalization.NumberStyles.HexNumber);
						val = adr.Substring(1);
					}
					else
					{
						// There is no range check here, because IsADR enforces -32768 to 65535;
						// this.adr stays empty, so Label_ is "" for plain numbers.
						iVal = int.Parse(adr);
						val = adr;
					}
				}
				catch (System.Exception)
				{
					throw new System.Exception("Adrの書式に問題");
				}
			}
		}

		public ADR()
		{
		}

		/// <summary>
		///	Adrが正当かを検査する
		/// </summary>
		public static bool IsADR(string adr)
		{
			// Labels are tested first, so a register-like text such as "GR1" counts as an address
			// because it is also a valid label.
			if (Label.IsLabel(adr))
				return true;

			if (adr[0] == '=')
			{
				if (adr[1] == '#' && adr.Length == 6)
				{
					try
					{
						int.Parse(adr.Substring(2, 4), System.Globalization.NumberStyles.HexNumber);
					}
					catch (System.Exception)
					{
						return false;
					}
					return true;
				}
				if (char.IsDigit(adr[1]) || adr[1] == '-')
				{
					try
					{
						int work = int.Parse(adr.Substring(1));
						if (work < -32768 || work > 65535)
							throw new System.Exception();
					}
					catch (System.Exception)
					{
						return false;
					}
					return true;
				}
				// Any other '=' form must start and end with a quote; only the first and last
				// characters are checked here.
				if (adr[1] != '\'')
					return false;
				if (adr[adr.Length - 1] == '\'')
					return true;
				return false;
			}
			else if (adr[0] == '#')
			{
				// The operand must be '#' plus exactly four hex digits, e.g. "#FFFF".
				if (adr.Length != 5)
					return false;
				try
				{
					int.Parse(adr.Substring(1), System.Globalization.NumberStyles.HexNumber);
				}
				catch
				{
					return false;
				}
				return true;
			}
			else if (char.IsDigit(adr[0]) || adr[0] == '-')
			{
				int work;
				try
				{
					work = int.Parse(adr);
				}
				catch
				{
					return false;
				}
				if (-32768 > work || 65535 < work)
					return false;
				else
					return true;
			}
			return false;
		}

		/// <summary>
		/// ADRの値を返す
		/// </summary>
		public int IntValue
		{
			get
			{
				return iVal;
			}
		}

		/// <summary>
		/// ラベルかどうか
		/// </summary>
		public bool IsLabel
		{
			get
			{
				return isLabel;
			}
		}

		/// <summary>
		/// ADRの値をstring型で返す
		/// </summary>
		public string Value
		{
			get
			{
				return val;
			}
		}

		/// <summary>
		/// ラベル　or　文字列
		/// </summary>
		public string Label_
		{
			get
			{
				return adr;
			}
		}
	}
}
