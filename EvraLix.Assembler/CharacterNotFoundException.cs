/*
 * Thrown by Characters.Get_Char when a code has no character; Message includes the number and Code
 * returns it.
 */
using System;

namespace EvraLix.Assembler
{
	public sealed class CharacterNotFoundException : Exception
	{
		int code;
		string message;

		public CharacterNotFoundException(int code)
		{
			this.code = code;
			message = code.ToString() + " は文字コードに存在しません";
		}

		public override string Message
		{
			get
			{
				return message;
			}
		}

		public int Code
		{
			get
			{
				return code;
			}
		}
	}
}
