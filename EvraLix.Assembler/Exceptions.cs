/*
 * Keeps one static list of exceptions that the parsing and layout steps add to instead of
 * throwing. It also defines two exception types: one tied to a source line and instruction, one
 * for whole-program errors. Nothing here clears the list, and Get hands back the list itself
 * rather than a copy.
 */
using System;
using System.Collections;

namespace EvraLix.Assembler
{
	public class Exception_Collection
	{
		static ArrayList excep_Collection = new ArrayList();

		public static void Add( System.Exception ex )
		{
			excep_Collection.Add( ex );
		}	// Add

		public static ArrayList Get()
		{
			return excep_Collection;
		}	// Get
	}	// Exception_Collection

	public class SyntaxException : ApplicationException 
	{
		/// <summary>
		/// -1 marks an error with no single source line.
		/// </summary>
		int line = -1;
		string message = "";
		string instruction = "";

		public SyntaxException( int line, string inst, string message )
		{
			this.line = line;
			this.message = message;
			this.instruction = inst;
		}	// SyntaxException

		public int Line
		{
			get{ return line; }
		}

		public string Message
		{
			get{ return message; }
		}

		public string Instruction
		{
			get{ return instruction; }
		}
	}	// SyntaxExceptionクラス

	public class LogicalException : ApplicationException 
	{
		string message = "";

		public LogicalException( string me )
		{
			message = me;
		}	// LogicalException

		public string Message
		{
			get{ return message; }
		}
	}	// LogicalExceptionクラス

}	// namespace EvraLix.Assembler
