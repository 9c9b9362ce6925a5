/*
 * Builds a plain data word from an integer or an existing bit array.
 */
using System.Collections;

namespace EvraLix.Assembler
{
	///<summary>ワード(単語)</summary>
	///<remarks>DCの単語用</remarks>
	public class WordSimple : Word
	{
		/// <summary>
		/// Keeps the low 16 bits of val, so -1 becomes all ones.
		/// </summary>
		public WordSimple(int val)
		{
			int extracter = 0x1;
			for(int i=0; i<16; i++)
			{
				word[i] = ( ((val & extracter) == 0)? false : true );
				extracter <<= 1;
			}
		}

		/// <summary>
		/// Uses the given array itself, not a copy, so later changes to it show through.
		/// </summary>
		public WordSimple(BitArray ba)
		{
			this.word = ba;
		}
	}
}
