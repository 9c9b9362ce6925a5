/*
 * Runs one machine instruction per call against the shared state of the Commet object it was built
 * with. Execute reads the instruction word at PR and any address words after it, then dispatches
 * on the mnemonic to a handler. Each handler updates registers, memory, the stack or the
 * OF/Sign/Zero flags, and moves PR to the next instruction or a jump target. Errors and a RET on
 * an empty stack set bEnd, which Execute returns so the caller knows to stop.
 */
using System.Collections;
using System.Windows.Forms;
using EvraLix.Assembler;

namespace EvraLix.Commet
{
	/// <summary>
	/// Cmd_Executer の概要の説明です。
	/// </summary>
	/// 
	/// 命令の実行に関するメソッドを扱う。

	class Cmd_Executer
	{
		/// <summary>
		/// Machine state shared with the caller: memory, GR registers, PR, flags and output are all
		/// read and written through this reference.
		/// </summary>
		Commet commet;
		/// <summary>
		/// Set only by stack errors in PUSH, POP and CALL, and by RET on an empty stack. It is
		/// never reset, so once true every later Execute also returns true.
		/// </summary>
		bool bEnd = false;

		public Cmd_Executer(Commet com)
		{
			this.commet = com;

		}

		/// <summary>
		/// Returns true when execution must stop. Returns false after any ordinary instruction,
		/// including one whose mnemonic matches no case, which leaves PR and the flags unchanged.
		/// </summary>
		public bool Execute()
			//命令の集束。命令が 0終わり を返したら終了命令
		{
			WordInstruction wi = null;
			// If the word at PR is not a WordInstruction, the cast throws and execution ends
			// without running anything.
			try
			{
				wi = (WordInstruction)commet.MemAdmin.GetWord(commet.PR);
			}
			catch
			{
				MessageBox.Show("命令コード以外に達しました。終了します。", "終了の通知", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return true;
			}

			WordAddress adr1 = null;
			WordAddress adr2 = null;
			
			// Word_Length counts the instruction word plus its address words. A length of 1 leaves
			// both operands null, which selects the register-to-register form in the handlers.
			if(wi.Word_Length >= 2)
			{
				adr1 = (WordAddress)commet.MemAdmin.GetWord(commet.PR + 1);
			}
			if(wi.Word_Length == 3)
			{
				adr2 = (WordAddress)commet.MemAdmin.GetWord(commet.PR + 2);
			}

			string opr = wi.Instruction;
			int gr = wi.GR;
			int xr = wi.XR;
			// -1 marks an operand that has no address word. The handlers test for it to tell the
			// register form (PR += 1) from the memory form (PR += 2).
			int arg = -1;
			int arg2 = -1;
			if(adr1 != null)
				arg = adr1.Address;
			if(adr2 != null)
				arg2 = adr2.Address;

			// Jump, PUSH and CALL take only the address and index register. POP takes only gr. IN
			// and OUT take two addresses and ignore the registers.
			switch(opr)
			{
				case "LD":
					LD(gr, xr, arg);
					break;
				case "ST":
					ST(gr, xr, arg);
					break;
				case "LAD":
					LAD(gr, xr, arg);
					break;
				case "ADDA":
					ADDA(gr, xr, arg);
					break;
				case "ADDL":
					ADDL(gr, xr, arg);
					break;
				case "SUBA":
					SUBA(gr, xr, arg);
					break;
				case "SUBL":
					SUBL(gr, xr, arg);
					break;
				case "AND":
					AND(gr, xr, arg);
					break;
				case "OR":
					OR(gr, xr, arg);
					break;
				case "XOR":
					XOR(gr, xr, arg);
					break;
				case "CPA":
					CPA(gr, xr, arg);
					break;
				case "CPL":
					CPL(gr, xr, arg);
					break;
				case "SLA":
					SLA(gr, xr, arg);
					break;
				case "SRA":
					SRA(gr, xr, arg);
					break;
				case "SLL":
					SLL(gr, xr, arg);
					break;
				case "SRL":
					SRL(gr, xr, arg);
					break;
				case "JPL":
					JPL(arg, xr);
					break;
				case "JMI":
					JMI(arg, xr);
					break;
				case "JNZ":
					JNZ(arg, xr);
					break;
				case "JZE":
					JZE(arg, xr);
					break;
				case "JOV":
					JOV(arg, xr);
					break;
				case "JUMP":
					JUMP(arg, xr);
					break;
				case "PUSH":
					PUSH(arg, xr);
					break;
				case "POP":
					POP(gr);
					break;
				case "CALL":
					CALL(arg, xr);
					break;
				case "RET":
					RET();
					break;
				case "SVC":
					SVC();
					break;
				case "NOP":
					NOP();
					break;
				case "RPUSH":
					RPUSH();
					break;
				case "RPOP":
					RPOP();
					break;
				case "IN":
					IN(arg, arg2);
					break;
				case "OUT":
					OUT(arg, arg2);
					break;
			}

			return bEnd;
		}





		#region 命令の実装
		/// <summary>
		/// Loads GR[gr] and sets Zero or Sign from the result. OF is always left false.
		/// </summary>
		void LD(int gr, int xr, int arg)
		{
			commet.OF = commet.Zero = commet.Sign = false;
			// Register form: xr carries the second register, whose bits are copied whole into
			// GR[gr].
			if(arg == -1)
			{
				commet.GR[gr] = new WordSimple(commet.GR[xr].GetBitWord());
				commet.PR += 1;
			}
			else
			{
				// Memory form: the effective address is arg plus GR[xr] when an index register is
				// given. For example, arg 100 with GR[xr] = 5 reads word 105.
				int sarg = 0;
				if(xr != -1)
					sarg = commet.GR[xr].GetValue();
				Word arg1 = commet.MemAdmin.GetWord(arg + sarg);
				commet.GR[gr] = new WordSimple(arg1.GetValue());	//ここはGetValueの方が良い
				commet.PR += 2;
			}
			// Zero and Sign exclude each other here. Sign is checked only for a nonzero result,
			// using bit 15.
			if(commet.GR[gr].GetValue() == 0)		//unsignedになったのでここはGetValueで
				commet.Zero = true;
			else if(commet.GR[gr][15])
				commet.Sign = true;
		}

		/// <summary>
		/// Stores GR[gr] at arg plus the index register value. Flags are untouched, and there is no
		/// register form, so PR always moves by 2.
		/// </summary>
		void ST(int gr, int xr, int arg)
		{
			int sarg = 0;
			if(xr != -1)
				sarg = commet.GR[xr].GetValue();
			commet.MemAdmin.SetWord(arg + sarg, new WordAddress(commet.GR[gr].GetValue(), -1));		//対象をWordからinにしているので注意
			commet.PR += 2;
		}

		/// <summary>
		/// Puts the effective address itself (arg plus GR[xr]) into GR[gr] without reading memory.
		/// No flags change.
		/// </summary>
		void LAD(int gr, int xr, int arg)
		{
			int sxr = 0;
			if(xr != -1)
				sxr = commet.GR[xr].GetValue();
			commet.GR[gr] = new WordSimple(arg + sxr);
			commet.PR += 2;
		}
 

		/// <summary>
		/// Signed add. The second operand is memory at arg+GR[xr], or GR[xr] itself in the register
		/// form.
		/// </summary>
		void ADDA(int gr, int xr, int arg)
		{
			commet.OF = commet.Zero = commet.Sign = false;
			int gv = commet.GR[gr].GetSignedValue();
			int mv = 0;	//計算の対象となる第二引数
			if(xr != -1)
				mv = commet.GR[xr].GetValue();
			int sv;		//計算後の値
			// In the memory form, xr has already been added into the address. In the register
			// form, the same register supplies the operand.
			if(arg != -1)	//第二引数がアドレス
			{
				sv = commet.MemAdmin.GetWord(mv + arg).GetSignedValue();	//第二引数を加えて返ってくるWordはWordIntで
				commet.PR += 2;
			}
			else	//第二引数がGR
			{
				sv = commet.GR[xr].GetSignedValue();
				commet.PR += 1;
			}
			commet.GR[gr] = new WordSimple(gv + sv);		//Wordが返ってくるのでこれはマイナスのはいるINT

			if(commet.GR[gr].GetSignedValue() == 0)
				commet.Zero = true;
			if(commet.GR[gr][15])
				commet.Sign = true;

			// Overflow is tested on the full int sum before 16-bit storage. For example, 32767 + 1
			// = 32768 exceeds 32767, so OF is set.
			if(gv + sv > 32767 || gv + sv < -32768)
				commet.OF = true;
		}

		/// <summary>
		/// Unsigned add, using GetValue for both operands. Operand selection and the PR step are
		/// the same as in ADDA.
		/// </summary>
		void ADDL(int gr, int xr, int arg)
		{
			commet.OF = commet.Zero = commet.Sign = false;
			int gv = commet.GR[gr].GetValue();
			int mv = 0;
			if(xr != -1)
				mv = commet.GR[xr].GetValue();
			int sv;
			if(arg != -1)
			{
				sv = commet.MemAdmin.GetWord(mv + arg).GetValue();	//第二引数を加えて返ってくるWordはWordIntで
				commet.PR += 2;
			}
			else	//第二引数がGR
			{
				sv = commet.GR[xr].GetValue();
				commet.PR += 1;
			}
			commet.GR[gr] = new WordSimple(gv + sv);		//Wordが返ってくるのでこれはプラスのINT

			if(commet.GR[gr].GetValue() == 0)
				commet.Zero = true;
			if(commet.GR[gr][15])
				commet.Sign = true;
			// OF is set when the unsigned sum leaves 16 bits. For example, 65535 + 1 = 65536.
			if(commet.GR[gr].GetValue() < 0 || gv + sv > 65535)
				commet.OF = true;
		}

		/// <summary>
		/// Signed subtract, gv - sv, with the same operand rules as ADDA. For example, -32768 - 1 =
		/// -32769 sets OF.
		/// </summary>
		void SUBA(int gr, int xr, int arg)
		{
			commet.OF = commet.Zero = commet.Sign = false;
			int gv = commet.GR[gr].GetSignedValue();
			int mv = 0;	//計算の対象となる第二引数
			if(xr != -1)
				mv = commet.GR[xr].GetValue();
			int sv;		//計算後の値
			if(arg != -1)	//第二引数がアドレス
			{
				sv = commet.MemAdmin.GetWord(mv + arg).GetSignedValue();	//第二引数を加えて返ってくるWordはWordIntで
				commet.PR += 2;
			}
			else	//第二引数がGR
			{
				sv = commet.GR[xr].GetSignedValue();
				commet.PR += 1;
			}
			commet.GR[gr] = new WordSimple(gv - sv);		//Wordが返ってくるのでこれはマイナスのはいるINT

			if(commet.GR[gr].GetSignedValue() == 0)
				commet.Zero = true;
			if(commet.GR[gr][15])
				commet.Sign = true;

			if(gv - sv > 32767 || gv - sv < -32768)
				commet.OF = true;

		}

		/// <summary>
		/// Unsigned subtract. Operand selection is as in ADDL.
		/// </summary>
		void SUBL(int gr, int xr, int arg)
		{
			commet.OF = commet.Zero = commet.Sign = false;
			int gv = commet.GR[gr].GetValue();
			int mv = 0;
			if(xr != -1)
				mv = commet.GR[xr].GetValue();
			int sv;
			if(arg != -1)
			{
				sv = commet.MemAdmin.GetWord(mv + arg).GetValue();	//第二引数を加えて返ってくるWordはWordIntで
				commet.PR += 2;
			}
			else	//第二引数がGR
			{
				sv = commet.GR[xr].GetValue();
				commet.PR += 1;
			}
			commet.GR[gr] = new WordSimple(gv - sv);		//Wordが返ってくるのでこれはプラスのINT

			if(commet.GR[gr].GetValue() == 0)
				commet.Zero = true;
			if(commet.GR[gr][15])
				commet.Sign = true;
			// A borrow sets OF. For example, 0 - 1 gives -1 before storage, which is below 0.
			if(commet.GR[gr].GetValue() < 0 || gv - sv < 0)
				commet.OF = true;
		}

		/// <summary>
		/// Bitwise AND of GR[gr] with memory or with GR[xr]. Zero and Sign come from the result,
		/// and OF stays false.
		/// </summary>
		void AND(int gr, int xr, int arg)
		{
			commet.OF = commet.Zero = commet.Sign = false;
			Word gv = commet.GR[gr];
			int mv = 0;	//計算の対象となる第二引数
			if(xr != -1)
				mv = commet.GR[xr].GetValue();
			Word sv;		//計算後の値
			if(arg != -1)	//第二引数がアドレス
			{
				sv = commet.MemAdmin.GetWord(mv + arg);	//第二引数を加えて返ってくるWordはWordIntで
				commet.PR += 2;
			}
			else	//第二引数がGR
			{
				sv = commet.GR[xr];
				commet.PR += 1;
			}
			// The operands are combined as BitArrays, so the result is built from bits rather than
			// from an int value.
			commet.GR[gr] = new WordSimple(gv.GetBitWord().And(sv.GetBitWord()));		//Wordが返ってくるのでそのはいるINT

			if(commet.GR[gr].GetValue() == 0)
				commet.Zero = true;
			if(commet.GR[gr][15])
				commet.Sign = true;

		}

		/// <summary>
		/// Bitwise OR with the same operand, flag and PR rules as AND.
		/// </summary>
		void OR(int gr, int xr, int arg)
		{
			commet.OF = commet.Zero = commet.Sign = false;
			Word gv = commet.GR[gr];
			int mv = 0;	//計算の対象となる第二引数
			if(xr != -1)
				mv = commet.GR[xr].GetValue();
			Word sv;		//計算後の値
			if(arg != -1)	//第二引数がアドレス
			{
				sv = commet.MemAdmin.GetWord(mv + arg);	//第二引数を加えて返ってくるWordはWordIntで
				commet.PR += 2;
			}
			else	//第二引数がGR
			{
				sv = commet.GR[xr];
				commet.PR += 1;
			}
			commet.GR[gr] = new WordSimple(gv.GetBitWord().Or(sv.GetBitWord()));		//Wordが返ってくるので

			if(commet.GR[gr].GetValue() == 0)
				commet.Zero = true;
			if(commet.GR[gr][15])
				commet.Sign = true;
		}

		/// <summary>
		/// Bitwise XOR with the same operand, flag and PR rules as AND.
		/// </summary>
		void XOR(int gr, int xr, int arg)
		{
			commet.OF = commet.Zero = commet.Sign = false;
			Word gv = commet.GR[gr];
			int mv = 0;	//計算の対象となる第二引数
			if(xr != -1)
				mv = commet.GR[xr].GetValue();
			Word sv;		//計算後の値
			if(arg != -1)	//第二引数がアドレス
			{
				sv =  commet.MemAdmin.GetWord(mv + arg);	//第二引数を加えて返ってくるWordはWordIntで
				commet.PR += 2;
			}
			else	//第二引数がGR
			{
				sv = commet.GR[xr];
				commet.PR += 1;
			}
			commet.GR[gr] = new WordSimple(gv.GetBitWord().Xor(sv.GetBitWord()));

			if(commet.GR[gr].GetValue() == 0)
				commet.Zero = true;
			if(commet.GR[gr][15])
				commet.Sign = true;
		}

		/// <summary>
		/// Compares as signed values and changes only the flags. GR[gr] is not modified.
		/// </summary>
		void CPA(int gr, int xr, int arg)
		{
			commet.OF = commet.Zero = commet.Sign = false;
			int gv = commet.GR[gr].GetSignedValue();
			int mv = 0;	//計算の対象となる第二引数
			if(xr != -1)
				mv = commet.GR[xr].GetValue();
			int sv;		//計算後の値
			if(arg != -1)	//第二引数がアドレス
			{
				sv = commet.MemAdmin.GetWord(mv + arg).GetSignedValue();	//第二引数を加えて返ってくるWordはWordIntで
				commet.PR += 2;
			}
			else	//第二引数がGR
			{
				sv = commet.GR[xr].GetSignedValue();
				commet.PR += 1;
			}

			// Equal sets Zero, and less-than sets Sign. For example, gv = -1 and sv = 1 gives
			// Sign, and OF is always false.
			if(gv == sv)
				commet.Zero = true;
			if(gv < sv)
				commet.Sign = true;
		}

		/// <summary>
		/// Compares as unsigned values and changes only the flags. For example, 65535 against 1
		/// sets neither Zero nor Sign.
		/// </summary>
		void CPL(int gr, int xr, int arg)
		{
			commet.OF = commet.Zero = commet.Sign = false;
			int gv = commet.GR[gr].GetValue();
			int mv = 0;	//計算の対象となる第二引数
			if(xr != -1)
				mv = commet.GR[xr].GetValue();
			int sv;		//計算後の値
			if(arg != -1)	//第二引数がアドレス
			{
				sv = commet.MemAdmin.GetWord(mv + arg).GetValue();	//第二引数を加えて返ってくるWordはWordIntで
				commet.PR += 2;
			}
			else	//第二引数がGR
			{
				sv = commet.GR[xr].GetValue();
				commet.PR += 1;
			}

			if(gv == sv)
				commet.Zero = true;
			if(gv < sv)
				commet.Sign = true;
		}

		/// <summary>
		/// Arithmetic left shift by arg + GR[xr] places. The top bit of the register is kept out of
		/// the shift, so the sign stays in place.
		/// </summary>
		void SLA(int gr, int xr, int arg)
		{
			commet.OF = commet.Zero = commet.Sign = false;
			BitArray ba = commet.GR[gr].GetBitWord();
			int mv = 0;	//計算の対象となる第二引数
			if(xr != -1)
				mv = commet.GR[xr].GetValue();
			int sv = mv + arg;
			commet.PR += 2;

			bool flag = false;

			// data holds every bit except the top one. Bits shifted past its top index are
			// dropped, and the last one dropped becomes OF.
			BitArray data = new BitArray(15);
			for(int i = 0 ; i<ba.Length-1 ; i++)
				data[i] = ba[i];

			for(int i = 0 ; i<sv ; i++)
				flag = Shift_Left(data);

			for(int i=0 ; i<ba.Length-1 ; i++)
				ba[i] = data[i];

			commet.GR[gr] = new WordSimple(ba);

			if(commet.GR[gr].GetSignedValue() == 0)
				commet.Zero = true;
			if(commet.GR[gr][15])
				commet.Sign = true;

			// OF is the bit most recently shifted out. A shift count of 0 leaves flag false.
			commet.OF = flag;

		}

		/// <summary>
		/// Arithmetic right shift: the bits below the top one shift down, and each step fills from
		/// the unchanged sign bit.
		/// </summary>
		void SRA(int gr, int xr, int arg)
		{
			commet.OF = commet.Zero = commet.Sign = false;
			BitArray ba = commet.GR[gr].GetBitWord();
			int mv = 0;	//計算の対象となる第二引数
			if(xr != -1)
				mv = commet.GR[xr].GetValue();
			int sv = mv + arg;
			commet.PR += 2;

			bool flag = false;

			BitArray data = new BitArray(ba.Length-1);
			for(int i = 0 ; i<ba.Length-1 ; i++)
				data[i] = ba[i];

			for(int i = 0 ; i<sv ; i++)
				flag = Shift_Right(data, ba[ba.Length-1]);

			for(int i=0 ; i<ba.Length-1 ; i++)
				ba[i] = data[i];

			commet.GR[gr] = new WordSimple(ba);

			if(commet.GR[gr].GetSignedValue() == 0)
				commet.Zero = true;
			if(commet.GR[gr][15])
				commet.Sign = true;

			commet.OF = flag;
		}


		/// <summary>
		/// Logical left shift of all bits with zero fill. OF is the last bit pushed out of the top.
		/// </summary>
		void SLL(int gr, int xr, int arg)
		{
			commet.OF = commet.Zero = commet.Sign = false;
			BitArray ba = commet.GR[gr].GetBitWord();
			int mv = 0;	//計算の対象となる第二引数
			if(xr != -1)
				mv = commet.GR[xr].GetValue();
			int sv = mv + arg;
			commet.PR += 2;

			bool flag = false;

			for(int i = 0 ; i<sv ; i++)
				flag = Shift_Left(ba);

			commet.GR[gr] = new WordSimple(ba);

			if(commet.GR[gr].GetSignedValue() == 0)
				commet.Zero = true;
			if(commet.GR[gr][15])
				commet.Sign = true;

			commet.OF = flag;

		}

		/// <summary>
		/// Logical right shift of all bits with zero fill. OF is the last bit pushed out of bit 0.
		/// </summary>
		void SRL(int gr, int xr, int arg)
		{
			commet.OF = commet.Zero = commet.Sign = false;
			BitArray ba = commet.GR[gr].GetBitWord();
			int mv = 0;	//計算の対象となる第二引数
			if(xr != -1)
				mv = commet.GR[xr].GetValue();
			int sv = mv + arg;
			commet.PR += 2;

			bool flag = false;

			for(int i = 0 ; i<sv ; i++)
				flag = Shift_Right(ba, false);

			commet.GR[gr] = new WordSimple(ba);

			if(commet.GR[gr].GetSignedValue() == 0)
				commet.Zero = true;
			if(commet.GR[gr][15])
				commet.Sign = true;

			commet.OF = flag;
		}

		/// <summary>
		/// Jumps when the last result was positive, meaning neither Sign nor Zero. The target is
		/// arg plus GR[xr] when indexed; otherwise PR skips the two-word instruction.
		/// </summary>
		void JPL(int arg, int xr)
		{
			if(!commet.Sign && !commet.Zero)
			{
				int sarg;
				if(xr == -1)
					sarg = arg;
				else
					sarg = arg + commet.GR[xr].GetValue();
				commet.PR = sarg;
			}
			else
				commet.PR += 2;
		}

		/// <summary>
		/// Branches on Sign alone, with the same target and skip rules as JPL.
		/// </summary>
		void JMI(int arg, int xr)
		{
			if(commet.Sign)
			{
				int sarg;
				if(xr == -1)
					sarg = arg;
				else
					sarg = arg + commet.GR[xr].GetValue();
				commet.PR = sarg;
			}
			else
				commet.PR += 2;
		}

		void JNZ(int arg, int xr)
		{
			if(!commet.Zero)
			{
				int sarg;
				if(xr == -1)
					sarg = arg;
				else
					sarg = arg + commet.GR[xr].GetValue();
				commet.PR = sarg;
			}
			else
				commet.PR += 2;
		}

		void JZE(int arg, int xr)
		{
			if(commet.Zero)
			{
				int sarg;
				if(xr == -1)
					sarg = arg;
				else
					sarg = arg + commet.GR[xr].GetValue();
				commet.PR = sarg;
			}
			else
				commet.PR += 2;
		}

		void JOV(int arg, int xr)
		{
			if(commet.OF)
			{
				int sarg;
				if(xr == -1)
					sarg = arg;
				else
					sarg = arg + commet.GR[xr].GetValue();
				commet.PR = sarg;
			}
			else
				commet.PR += 2;
		}

		/// <summary>
		/// Unconditional jump. PR is replaced by the effective address and nothing else changes.
		/// </summary>
		void JUMP(int arg, int xr)
		{
			int sarg;
			if(xr == -1)
				sarg = arg;
			else
				sarg = arg + commet.GR[xr].GetValue();
			commet.PR = sarg;
		}

		/// <summary>
		/// Pushes the effective address value itself, not the memory word at that address.
		/// </summary>
		void PUSH(int arg, int xr)
		{
			Word w;
			if(xr == -1)
				w = new WordSimple(arg);
			else
				w = new WordSimple(commet.GR[xr].GetValue() + arg);
			try
			{
				commet.MemAdmin.Push(w);
			}
			catch(StackOutOfBoundsException)
			{
				MessageBox.Show("スタックオーバーフローが発生しました。終了します", "スタックエラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
				this.bEnd = true;
			}
			// PR advances even after an overflow, but bEnd stops execution after this step.
			commet.PR += 2;
		}

		void POP(int gr)
		{
			try
			{
				// On an empty stack (StackPointer -1), nothing is popped and GR[gr] keeps its
				// value.
				if(commet.MemAdmin.StackPointer != -1)
					commet.GR[gr] = commet.MemAdmin.Pop();
			}
			catch(StackOutOfBoundsException)
			{
				MessageBox.Show("スタックオーバーフローが発生しました。終了します", "スタックエラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
				this.bEnd = true;
			}
			commet.PR += 1;
		}

		/// <summary>
		/// Saves PR + 2, the address after this two-word instruction, as the return point, then
		/// jumps to the effective address.
		/// </summary>
		void CALL(int arg, int xr)
		{
			commet.MemAdmin.Push(new WordSimple(commet.PR + 2));
			Word lab = null;
			try
			{
				if(xr == -1)
					lab = new WordSimple(arg);
				else
					lab = new WordSimple(arg + commet.GR[xr].GetValue());
			}
			catch(StackOutOfBoundsException)
			{
				MessageBox.Show("スタックオーバーフローが発生しました。終了します", "スタックエラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
				this.bEnd = true;
			}
			commet.PR = lab.GetValue();
		}

		void RET()
		{
			// RET with nothing on the stack ends the program, so a top-level RET acts as the stop
			// instruction.
			if(commet.MemAdmin.StackPointer == -1)
			{
				bEnd = true;
				return;
			}
			Word w = commet.MemAdmin.Pop();
			commet.PR = w.GetValue();
		}

		/// <summary>
		/// SVC only advances PR past its two words, the instruction and its address.
		/// </summary>
		void SVC()
		{
			commet.PR += 2;
		}

		void NOP()
		{
			commet.PR += 1;
		}

		/// <summary>
		/// Pushes GR1 through GR7 in that order. GR0 is not saved.
		/// </summary>
		void RPUSH()
		{
			for(int i = 1 ; i<8 ; i++)
				commet.MemAdmin.Push(new WordSimple(commet.GR[i].GetBitWord()));
			commet.PR += 1;
		}

		/// <summary>
		/// Pops in reverse order, 7 down to 1, so each register gets back the value RPUSH saved for
		/// it.
		/// </summary>
		void RPOP()
		{		
			for(int i = 7 ; i>0 ; i--)
			{
				// Once the stack is empty, the remaining registers are set to 65535, the same
				// value Load_Program gives them.
				if(commet.MemAdmin.StackPointer == -1)
					commet.GR[i] = new WordSimple(65535);
				else
					commet.GR[i] = new WordSimple(commet.MemAdmin.Pop().GetBitWord());
			}
			commet.PR += 1;
		}

		/// <summary>
		/// arg1 is the buffer address and arg2 is the address of the length word. Characters are
		/// stored one per word after conversion by Characters.Get_CharCode.
		/// </summary>
		void IN(int arg1, int arg2)
		{
			InputForm f = new InputForm();
			if(f.ShowDialog() == DialogResult.OK)
			{
				int len;
				// The EOF button stores a length of -1 and writes nothing to the buffer.
				if(f.EOF)
					len = -1;
				else
				{
					len = 0;
					// Input is cut at 256 characters. For example, 300 typed characters store 256
					// words and a length of 256.
					for(;len<f.InputText.Length && len<256;len++)
					{
						commet.MemAdmin.SetWord(arg1 + len, new WordSimple(Characters.Get_CharCode(f.InputText[len])));
					}
				}
				// The length word is written only when the dialog returns OK. Otherwise memory is
				// left unchanged.
				commet.MemAdmin.SetWord(arg2, new WordSimple(len));
			}
			f.Dispose();
			// IN is three words long: the instruction and two addresses.
			commet.PR += 3;
		}

		/// <summary>
		/// Reads the length word at arg2 and appends that many characters from arg1 onward to
		/// Output as one line.
		/// </summary>
		void OUT(int arg1, int arg2)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			// A length word reading 65535 is how the -1 that IN stores for EOF appears through
			// GetValue.
			if(commet.MemAdmin.GetWord(arg2).GetValue() == 65535)
			{
				MessageBox.Show("長さがEOF(-1)に設定されています。命令をスキップします", "OUTエラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			else
			{
				for(int i = 0 ; i<commet.MemAdmin.GetWord(arg2).GetValue() ; i++)
				{
					sb.Append(Characters.Get_Char(commet.MemAdmin.GetWord(arg1 + i).GetValue()));
				}
				// Every OUT adds a CRLF, so a length of 0 still outputs an empty line.
				commet.Output += sb.ToString() +  "\r\n";
			}
			commet.PR += 3;
		}
		#endregion



		#region ビットシフト関係


		/// <summary>
		/// Index 0 is the lowest bit. Each bit moves down one index, padding enters at the top, and
		/// the old bit 0 is returned. For example, bits [1,0,1] (index 0 to 2) with padding false
		/// become [0,1,0], returning true.
		/// </summary>
		bool Shift_Right(BitArray target, bool padding)
		{
			BitArray target_over = new BitArray(target.Length);
			bool flag = target[0];

			for(int i = 0 ; i<target_over.Length - 1 ; i++)
				target_over[i] = target[i+1];
			target_over[target_over.Length - 1] = padding;
			for(int i = 0 ; i<target.Length ; i++)
				target[i] = target_over[i];

			return flag;
		}

		/// <summary>
		/// Each bit moves up one index, index 0 becomes false, and the old top bit is returned. For
		/// example, [1,0,1] becomes [1,1,0], returning true.
		/// </summary>
		bool Shift_Left(BitArray target)
		{
			BitArray target_over = new BitArray(target.Length);
			bool flag = target[target.Length - 1];

			for(int i = 1 ; i<target_over.Length ; i++)
				target_over[i] = target[i - 1];
			target_over[0] = false;
			for(int i = 0 ; i<target.Length ; i++)
				target[i] = target_over[i];

			return flag;
		}
		#endregion

	}
}
