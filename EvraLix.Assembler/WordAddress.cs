/*
 * Builds a word from an address number and remembers the source line.
 */
namespace EvraLix.Assembler
{
	///<summary>ワード(address-typeの命令用)</summary>
	///<remarks>address-typeの命令用</remarks>
	public class WordAddress : Word
	{
		private int address = 0;
		
		public WordAddress(int address, int line)
		{
			this.line = line;
			this.address = address;

			// Negative addresses wrap to 16-bit two's complement, so -1 becomes 65535, all ones.
			// The Address property still returns the original negative value.
			if(address < 0) address += 1 + 0xffff;
			
			int extracter = 0x1;
			// Only the low 16 bits are copied, so higher bits are dropped.
			for(int i=0; i<16; i++)
			{
				word[i] = ( ((address & extracter) == 0)? false : true );
				extracter <<= 1;
			}
		}

		///<summary>address部分のint値</summary>
		public int Address
		{
			get {return address;}
		}
	}
}
