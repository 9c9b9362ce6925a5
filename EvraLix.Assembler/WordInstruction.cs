/*
 * Packs one instruction into a word. Bits 15–14 hold the word length, bits 13–8 the opcode, bits
 * 7–4 a GR-present flag and GR number, and bits 3–0 an XR-present flag and XR number.
 */
using System;
using System.Collections;
using EvraLix.Assembler.LA_Word_Pairs;

namespace EvraLix.Assembler
{
	///<summary>ワード(命令版)</summary>
	///<remarks>既存の命令, マクロ命令アセンブラ命令のためのワード</remarks>
	public class WordInstruction : Word
	{
		/// <summary>
		/// -1 marks a value that was never set. gr and xr stay -1 when the instruction has no such
		/// register.
		/// </summary>
		private int wordLen = -1;
		private String instruction = "";
		private int gr = -1;
		private int xr = -1;

		public WordInstruction(
			int len,
			Instruction inst,
			int line
		)
		{
			this.line = line;

			//ワード長をセットする
			wordLen = len;
			// Only the low two bits of len are kept. For example, len 2 sets bit 15 and clears bit
			// 14.
			word[15] = ( ((len & 2) == 0)? false : true );
			word[14] = ( ((len & 1) == 0)? false : true );

			//命令名をセットする
			instruction = inst.InstructionName;

			// A non-standard instruction is cast to MacroInstruction, so any other Instruction
			// type fails with InvalidCastException.
			BitArray instCode;

			//命令の種類ごとに処理を振り分ける
			if(inst is Standard_Instruction)
				instCode = ((Standard_Instruction)inst).Get_InstractionCode();
			else
				instCode = ((MacroInstruction)inst).Get_InstractionCode();

			//命令コードをセットする
			for(int i=0; i<instCode.Count; i++)
				word[13-i] = instCode[i];

			//GR番号をセットする
			if(inst.GeneralRegister.GR_Num == -1)
			{
				// Bit 7 clear means no general register. The three number bits are zeroed as well.
				word[7] = false;
				word[6] = false;
				word[5] = false;
				word[4] = false;
			}
			else
			{
				gr = inst.GeneralRegister.GR_Num;

				// Only the low three bits of the GR number fit. For example, len 2, JMI, no GR and
				// XR 1 encode as 0xA909.
				word[7] = true;
				word[6] = ( ((gr & 4) == 0)? false : true );
				word[5] = ( ((gr & 2) == 0)? false : true );
				word[4] = ( ((gr & 1) == 0)? false : true );
			}

			//XR番号をセットする
			if(inst.IndexRegister.XR_Num == -1)
			{
				word[3] = false;
				word[2] = false;
				word[1] = false;
				word[0] = false;
			}
			else
			{
				xr = inst.IndexRegister.XR_Num;

				// Bit 3 set marks an index register. Bits 2–0 hold its number.
				word[3] = true;
				word[2] = ( ((xr & 4) == 0)? false : true );
				word[1] = ( ((xr & 2) == 0)? false : true );
				word[0] = ( ((xr & 1) == 0)? false : true );
			}
		}

		///<summary>ワード長</summary>
		public int Word_Length
		{
			get {return wordLen;}
		}
		
		///<summary>命令文字列</summary>
		public String Instruction
		{
			get {return instruction;}
		}

		///<summary>GR番号</summary>
		public int GR
		{
			get {return gr;}
		}

		///<summary>XR番号</summary>
		public int XR
		{
			get {return xr;}
		}
	}
}
