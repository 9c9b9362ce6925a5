/*
 * Builds two static lookup tables between characters and 8-bit codes in the static constructor and
 * answers lookups in either direction. Printable ASCII from space to '~' takes codes 0x20 to 0x7E
 * in order, and the 61 half-width katakana in str2 take 0xA1 to 0xDD. Any other character or code
 * makes Get_CharCode or Get_Char throw its own not-found exception.
 */
using System.Collections;

namespace EvraLix.Assembler
{
	/// <summary>
	/// 文字とコードの要素を持っているクラス
	/// </summary>
	public class Characters
	{
		private static Hashtable characters;
		private static Hashtable characters_code;

		// 文字
		static string str =
			" " + "!" + "\"" + "#" + "$" + "%" + "&" + "'" + "(" + ")" + "*" + "+" + "," + "-" + "." + "/" +
			"0" + "1" + "2" + "3" + "4" + "5" + "6" + "7" + "8" + "9" + ":" + ";" + "<" + "=" + ">" + "?" +
			"@" + "A" + "B" + "C" + "D" + "E" + "F" + "G" + "H" + "I" + "J" + "K" + "L" + "M" + "N" + "O" +
			"P" + "Q" + "R" + "S" + "T" + "U" + "V" + "W" + "X" + "Y" + "Z" + "[" + "\\" + "]" + "^" + "_" +
			"`" + "a" + "b" + "c" + "d" + "e" + "f" + "g" + "h" + "i" + "j" + "k" + "l" + "m" + "n" + "o" +
			"p" + "q" + "r" + "s" + "t" + "u" + "v" + "w" + "x" + "y" + "z" + "{" + "|" + "}" + "~";

		// カタカナ
		static string str2 =
			"｡" + "｢" + "｣" + "､" + "･" + "ｦ" + "ｧ" + "ｨ" + "ｩ" + "ｪ" + "ｫ" + "ｬ" + "ｭ" + "ｮ" + "ｯ" + "ｰ" +
			"ｱ" + "ｲ" + "ｳ" + "ｴ" + "ｵ" + "ｶ" + "ｷ" + "ｸ" + "ｹ" + "ｺ" + "ｻ" + "ｼ" + "ｽ" + "ｾ" + "ｿ" + "ﾀ" +
			"ﾁ" + "ﾂ" + "ﾃ" + "ﾄ" + "ﾅ" + "ﾆ" + "ﾇ" + "ﾈ" + "ﾉ" + "ﾊ" + "ﾋ" + "ﾌ" + "ﾍ" + "ﾎ" + "ﾏ" + "ﾐ" +
			"ﾑ" + "ﾒ" + "ﾓ" + "ﾔ" + "ﾕ" + "ﾖ" + "ﾗ" + "ﾘ" + "ﾙ" + "ﾚ" + "ﾛ" + "ﾜ" + "ﾝ";

		static Characters()
		{
			characters = new Hashtable();
			characters_code = new Hashtable();

			int j = 0;
			// Each row of 16 codes is filled from str in order. For example, 'A' is index 33,
			// which gives row 0x40 and column 1, so its code is 0x41. The loop stops once all 95
			// characters are used, so 0x7F is left unmapped.
			for (int i = 0x20; i < 0x80; i += 0x10)
			{
				for (int k = 0; k <= 0xF; k++)
				{
					if (j == str.Length)
						break;
					characters.Add(str[j], i | k);
					characters_code.Add(i | k, str[j]);
					j++;
				}
				if (j == str.Length)
					break;
			}
			int count = 0;
			for (int i = 0xA0; i <= 0xD0; i += 0x10)
			{
				for (int k = 0; k <= 0xF; k++)
				{
					int t = i | k;
					// Codes 0xA0, 0xDE and 0xDF are skipped, so the 61 characters of str2 fill
					// 0xA1 to 0xDD exactly.
					if (t == 0xA0 || t == 0xDE || t == 0xDF)
						continue;
					characters.Add(str2[count], t);
					characters_code.Add(t, str2[count]);
					count++;
				}
				if (count == 0xDF)
					break;
			}
		}

		/// <summary>
		/// 文字から、文字コードを得る
		/// </summary>
		/// <param name="ch">文字</param>
		/// <returns></returns>
		public static int Get_CharCode(char ch)
		{
			// The values of characters_code are the same characters that are the keys of
			// characters, so this test decides whether the lookup below finds ch.
			if (characters_code.ContainsValue(ch))
				return (int)characters[ch];
			throw new CharacterCodeNotFoundException(ch);
		}

		/// <summary>
		/// 文字コードから、文字を得る
		/// </summary>
		/// <param name="code">コード</param>
		/// <returns></returns>
		public static string Get_Char(int code)
		{
			if (characters_code.ContainsKey(code))
				return ((char)characters_code[code]).ToString();
			throw new CharacterNotFoundException(code);
		}
	}
}
