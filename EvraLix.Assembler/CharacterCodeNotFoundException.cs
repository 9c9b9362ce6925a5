/*
 * Thrown by Characters.Get_CharCode when a character has no code in the table; Message names the
 * character and Moji returns it.
 */
namespace EvraLix.Assembler
{
	public sealed class CharacterCodeNotFoundException : System.Exception
	{
		private char moji;
		private string message;

		public CharacterCodeNotFoundException(char ch)
		{
			moji = ch;
			message = "'" + moji + "' は文字コードに存在しない";
		}

		public override string Message
		{
			get
			{
				return message;
			}
		}

		public char Moji
		{
			get
			{
				return moji;
			}
		}
	}
}
