/*
 * Holds the simulated machine's state: memory, eight general registers, PR, the OF/Sign/Zero
 * flags, accumulated output and an end flag. Load_Program must run first, because it creates the
 * Cmd_Executer and the memory that the stepping methods use. Next_Instruction runs one step, and
 * Go_Last_Instruction runs until the executer reports the end.
 */
using System.Windows.Forms;
using EvraLix.Assembler;

namespace EvraLix.Commet
{
	/// <summary>
	/// Commet の概要の説明です。
	/// </summary>
	public class Commet:iCommet
	{
		Memory_Administrator memAdmin;
		int instLen;
		Word[] wGR;
		int iPR;
		bool bOF, bSign, bZero;
		string sOutput;
		Cmd_Executer cmdExe;
		bool bEnd = false;

		public Memory_Administrator MemAdmin
		{
			get
			{
				return memAdmin;
			}
		}
		public EvraLix.Assembler.Word[] GR
		{
			get
			{
				return wGR;
			}
		}
		public int PR
		{
			get
			{
				return iPR;
			}
			set
			{
				this.iPR = value;
			}
		}
		public bool OF
		{
			get
			{
				return bOF;
			}
			set
			{
				this.bOF = value;
			}
		}
		public bool Sign
		{
			get
			{
				return bSign;
			}
			set
			{
				this.bSign = value;
			}
		}
		public bool Zero
		{
			get
			{
				return bZero;
			}
			set
			{
				this.bZero = value;
			}
		}
		public string Output
		{
			get
			{
				return sOutput;
			}
			set
			{
				sOutput = value;
			}
		}
		public bool End
		{
			get
			{
				return bEnd;
			}
			set
			{
				this.bEnd = value;
			}
		}



		/// <summary>
		/// Clears all state, with PR and the instruction length set to -1. Load_Program is needed
		/// again before stepping.
		/// </summary>
		public void Dispose()
		{
			memAdmin = null;
			instLen = -1;
			wGR = null;
			iPR = -1;
			bOF = bSign = bZero = false;
			sOutput = "";
			cmdExe = null;
			bEnd = false;
		}

		/// <summary>
		/// Builds the executer before the memory. The executer only stores this object, so it reads
		/// the new memory when it later runs.
		/// </summary>
		public void Load_Program(Word[] words, int startPos)
		{
			cmdExe = new Cmd_Executer(this);
			memAdmin = new Memory_Administrator(words);
			instLen = words.Length;
			wGR = new Word[8];
			for(int i = 0 ; i<wGR.Length ; i++)
			{
				// Every register starts at 65535 rather than 0.
				wGR[i] = new WordSimple(65535);
			}
			bOF = bSign = bZero = false;
			iPR = startPos;
			sOutput = "";
		}

		/// <summary>
		/// Stack errors from any handler are caught here and end execution.
		/// </summary>
		public void Next_Instruction()
		{
			try
			{
				bEnd = cmdExe.Execute();
			}
			catch(StackOutOfBoundsException)
			{
				MessageBox.Show("スタックオーバーフローが発生しました。終了します。", "スタックエラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
				this.bEnd = true;
			}
		}

		public void Go_Last_Instruction()
		{
			try
			{
				// Loops until Execute returns true; a program with no stopping point keeps this
				// call running.
				while(!cmdExe.Execute())
				{ }
				bEnd = true;
			}
			catch(StackOutOfBoundsException)
			{
				MessageBox.Show("スタックオーバーフローが発生しました。終了します。", "スタックエラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
				this.bEnd = true;
			}
		}

		/// <summary>
		/// True until an instruction or error has ended execution.
		/// </summary>
		public bool CanForward()
		{
			return !bEnd;
		}
	}
}
