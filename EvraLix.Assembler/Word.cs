/*
 * Holds one 16-bit machine word as a BitArray, where index 0 is the least significant bit and
 * index 15 the sign bit. It renders that word as an unsigned or two's-complement signed number, as
 * four hex digits, as grouped binary, or as a character. Subclasses fill the bits in their
 * constructors. Until then the word is all ones and the line is -1.
 */
using System;
using System.Collections;
using System.Text;

namespace EvraLix.Assembler
{
	///<summary>ワード</summary>
	///<remarks>既存の命令, マクロ命令アセンブラ命令のためのワード</remarks>
	public abstract class Word : IWord
	{
        ///<summary>ワードのビット列</summary>
        ///<remarks>
        ///GR番号等や命令コードを格納している
        ///</remarks>
		protected BitArray word = new BitArray(16, true);
		
        ///<summary>行数</summary>
        protected int line = -1;
		#region コンストラクタ
		protected Word()
		{
		}
		#endregion
		/// <summary>
		/// Fixed at 16. Every loop below assumes exactly 16 bits.
		/// </summary>
		public int Length
		{
			get {return 16;}
		}

		public int Line
		{
			get {return line;}
		}

		/// <summary>
		/// The indexer writes straight into the word, so callers can change bits after
		/// construction.
		/// </summary>
		[System.Runtime.CompilerServices.IndexerName("Bit")]
		public bool this[int index]
		{
			get
			{
				return word[index];
			}
			set
			{
				word[index] = value;
			}
		}
			
		///<summary>内部で保持しているワードのコピーを返す</summary>
		public BitArray GetBitWord()
		{
			// A clone is returned, so changing it does not alter this word.
			return (BitArray)word.Clone();
		}

		#region 各種形態での取得メソッド
		///<summary>符号のない10進数値に変換したint値で返す</summary>
		public int GetValue()
		{
			int val = 0;
			// Reads from bit 15 down, doubling each step, so the result is always 0 to 65535. For
			// example, 0000 0000 0000 0101 gives 5.
			for(int i=Length-1; i>=0; i--)
			{
				if(word[i]) val = val * 2 + 1;
				else val *= 2;
			}
			return val;
		}

		///<summary>符号付10進数値に変換したint値で返す</summary>
		public int GetSignedValue()
		{
			//内部表現をクローンする
			BitArray temp = (BitArray)word.Clone();

			//最上位ビットが1だったら
			if(word[15])
			{
				//ビット反転
				temp = temp.Not();

				// Two's complement: after inverting, the loop adds 1 by clearing ones until the
				// first zero. Inverting clears bit 15, so the loop always stops by index 15. For
				// example, 0xFFFE inverts to 0x0001 and becomes 0x0002, which gives -2.
				int i = 0;
				for(; i<temp.Length; i++)
				{
					//0が見つかるまで継続
					if(temp[i] == false) break;

                    //1だったら0にする
					else temp[i] = false;
				}
                //0は1にする
				temp[i] = true;

				//10進数値に変換
				int val = 0;
				for(i=temp.Length-1; i>=0; i--)
				{
					if(temp[i]) val = val * 2 + 1;
					else val *= 2;
				}

				//反転
				val = -val;
                
				// The result lies in -32768 to 32767. 0x8000 inverts to 0x7FFF, becomes 0x8000
				// after adding 1, and gives -32768.
				return val;
			}
			else return GetValue();
		}

		///<summary>16進数値文字列値で返す</summary>
		public string GetHexValue()
		{
			int intValue = GetValue();

			StringBuilder sb = new StringBuilder(4);
			// The mask walks one nibble at a time from the top, and the shift moves each nibble
			// down to 0–15. The result is always four uppercase digits, for example 6719 gives
			// "1A3F".
			int extracter = 0xf000;
            for(int i=3; i>=0; i--)
            {
                int val = extracter & intValue;
                val >>= i*4;
                extracter >>= 4;
                if(val < 10)
                {
					sb.Append(Char.Parse(val.ToString()));
                }
                else
                {
					char ch;
					if(val == 10) ch = 'A';
					else if(val == 11) ch = 'B';
					else if(val == 12) ch = 'C';
					else if(val == 13) ch = 'D';
					else if(val == 14) ch = 'E';
					else ch = 'F';
					sb.Append(ch);
                }
            }

			return sb.ToString();
		}

        ///<summary>2進数値文字列値で返す</summary>
		public string GetBinaryValue()
		{
			// The capacity is 16 digits plus 4 spaces. A space follows every group of four,
			// including the last one, giving "0000 0000 0000 0101 ".
			StringBuilder sb = new StringBuilder(20);
			for(int i=15; i>=0; i--)
			{
                //ビットに従い
				sb.Append( (word[i])? "1" : "0");
                //4ビットごとにスペース
                if(i%4 == 0) sb.Append(' ');
			}

			return sb.ToString();
		}

		#region 32bit整数ビュー
		///<summary>符号なし32bit整数ビュー値で返す</summary>
		public string GetUnsignedInt32Value()
		{
			return GetValue().ToString();
		}

		///<summary>符号付き32bit整数ビュー値で返す</summary>
		public string GetSignedInt32Value()
		{
			//内部表現をクローンする
			BitArray temp = (BitArray)word.Clone();

			//最上位ビットが1だったら
			if(word[15])
			{
				//ビット反転
				temp = temp.Not();

				// Uses the same invert-and-increment steps as GetSignedValue and returns the
				// number as text.
				int i = 0;
				for(; i<temp.Length; i++)
				{
					//0が見つかるまで継続
					if(temp[i] == false) break;

                    //1だったら0にする
					else temp[i] = false;
				}
                //0は1にする
				temp[i] = true;

				//10進数値に変換
				int val = 0;
				for(i=temp.Length-1; i>=0; i--)
				{
					if(temp[i]) val = val * 2 + 1;
					else val *= 2;
				}

				//反転
				val = -val;
                
				return val.ToString();
			}
			else return GetValue().ToString();
		}
		#endregion

		///<summary>文字値で返す</summary>
		public string GetCharValue()
		{
			int intValue = GetValue();
			string charValue;
			// When Characters.Get_Char throws CharacterNotFoundException, the word is shown as
			// four hex digits instead.
			try
			{
				charValue = Characters.Get_Char(intValue);
			}
			catch(CharacterNotFoundException)
			{
				return GetHexValue();
			}

			return charValue;
		}
		#endregion
		
		public override string ToString()
		{
			// The capacity is 20 binary characters, 3 for the separator and 4 hex digits. Because
			// of the trailing group space, 5 renders as "0000 0000 0000 0101  | 0005".
			StringBuilder sb = new StringBuilder(27);
            //ビット
			for(int i=15; i>=0; i--)
			{
				sb.Append( (word[i])? "1" : "0");
				if(i%4 == 0) sb.Append(' ');
			}
			sb.Append(" | ");
            //16進数値
			sb.Append(GetHexValue());

			return sb.ToString();
		}
	}
}
