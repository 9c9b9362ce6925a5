/*
 * Splits an instruction sequence into programs at each END and lays each one out as a list of
 * words with absolute addresses. It then joins them into one word array with a label-address list
 * and an entry point. Program builds in a fixed order: literal operands become DCs, a RET is
 * ensured before END, instructions become words while labels get addresses, then the START address
 * and local operand labels are resolved. Labels still unresolved are matched here against other
 * programs' START labels. startIndex is passed by ref so numbering continues across programs.
 */
using System;
using System.Collections;
using EvraLix.Assembler.LA_Word_Pairs;

namespace EvraLix.Assembler
{
	/// <summary>
	/// Programsクラス
	/// </summary>
	/// <remarks>
	/// プログラムを保持する
	/// プロパティ
	/// １．プログラムの開始位置
	/// ２．単語単位のプログラムのリスト
	/// ３．ラベルの座標のリスト
	/// </remarks>
	internal class Programs
	{
		// フィールド
		int mainStart;

		Word[] word = new Word[ 0 ];
		Program[] program = new Program[ 0 ];
		LabelTip[] labelTip = new LabelTip[ 0 ];

		/// <summary>
		/// モデル
		/// </summary>
		public Programs( Instruction[] inst )
		{
			// INSTをプログラムごとに分割する
			ArrayList progList = new ArrayList();
			ArrayList instList = new ArrayList();

			// inst must hold at least one element; a misplaced START is only recorded, and
			// splitting still goes ahead.
			if( inst[ 0 ].InstructionName != "START" )
			{
				// STARTの位置に問題
				Exception_Collection.Add(
					new LogicalException( "STARTの位置" ) );
			}

			// Each END closes the current group and stays as its last element; e.g. START, LD,
			// END, START, END gives groups of three and two.
			for( int i = 0; i < inst.Length; i++ )
			{
				if( inst[ i ].InstructionName == "END" )
				{
					instList.Add( inst[ i ] );
					progList.Add( (Instruction[])
						instList.ToArray( typeof( Instruction ) ) );
					instList = new ArrayList();
				}
				else	// ENDでないとき
				{
					instList.Add( inst[ i ] ); 
				}
			}	// for

			// Instructions after the last END never become a group, so they are reported and then
			// dropped.
			if( instList.Count != 0 )
			{
				// 最後にENDがない
				Exception_Collection.Add(
					new LogicalException( "ENDがない" ) );
			}

			// セットアップ
			program = new Program[ progList.Count ];
			// Next free word address, shared by every Program constructor through ref; if the
			// first program takes 7 words, the second starts at 7.
			int startIndex = 0;

			for( int i = 0; i < program.Length; i++ )
			{
				Instruction[] insts = (Instruction[])( progList[ i ] );
				try
				{
					if( i == 0 )
					{
						program[ i ] = new Program( insts, true, ref startIndex );
					}
					else
					{
						program[ i ] = new Program( insts, false, ref startIndex );
					}
				}
					// 発生した例外を切り分ける
				catch( Exception ex )
				{
					// Every error is collected rather than rethrown, so the remaining programs are
					// still laid out. A program that failed leaves a null slot, so the loops below
					// are not run.
					if( ex is SyntaxException )
					{
						Exception_Collection.Add( (SyntaxException)ex );
					}
					else if( ex is LogicalException )
					{
						Exception_Collection.Add( (LogicalException)ex );
					}
					else
					{
						Exception_Collection.Add(
							new LogicalException( ex.Message ) );
					}
				}
			}	// for
			if( Array.IndexOf( program, null ) != -1 )
			{
				return;
			}

			// ラベルの解決
			ArrayList unContained = new ArrayList();
			// Words of all programs are joined in program order; each word was numbered from the
			// shared startIndex, so positions here line up with the addresses stored for labels.
			for( int i = 0; i < program.Length; i++ )
			{
				for( int j = 0; j < program[ i ].List.Count; j++ )
				{
					unContained.Add( program[ i ].List[ j ] );
				}
			}

			// Only labels a Program could not find in its own labelPool are still FindLabel here;
			// each is matched against every program's START label and replaced with that program's
			// start address, with line -1.
			for( int i = 0; i < unContained.Count; i++ )
			{
				if( unContained[ i ] is FindLabel )
				{
					FindLabel fl = (FindLabel)( unContained[ i ] );
					int find = 0;

					for( int j = 0; j < program.Length; j++ )
					{
						if( program[ j ].StartLabel == fl.Label )
						{
							// 発見したので解決完了
							unContained.RemoveAt( i );
							unContained.Insert( i, new WordAddress(
								program[ j ].StartPosition, -1 ) );
							find ++;
						}
					}	// for

					// ラベルの検査
					if( find == 0 )
					{
						Exception_Collection.Add(
							new SyntaxException( fl.Line, "", "ラベルが未解決" ) );
						continue;
					}
					else if( find != 1 )
					{
						Exception_Collection.Add(
							new SyntaxException(
								fl.Line, "", "ラベルが重複している" ) );
						continue;
					}
				}
			}	// for

			// ToArray throws if any FindLabel remains, since a struct can't be a Word; word then
			// stays the empty array and Word_Length is 0.
			try
			{
				word = (Word[])unContained.ToArray( typeof( Word ) );
			}
				// 順が変といわれたら
			catch( Exception )
			{
				Exception_Collection.Add(
					new LogicalException( "ラベルが未解決" ) );
			}

			// プログラムエントリの解決
			for( int i = 0; i < program.Length; i++ )
			{
				// Only program[0] is built with isMain true, so EntryPoint is its StartPosition,
				// or 0 when there are no programs.
				if( program[ i ].IsMain )
				{
					mainStart = program[ i ].StartPosition;
				}
			}

			// ラベル座標リストの作成
			ArrayList ltList = new ArrayList();
			// Tip addresses are already absolute, taken from the shared startIndex, so they are
			// joined unchanged.
			for( int i = 0; i < program.Length; i++ )
			{
				for( int j = 0; j < program[ i ].Tips.Length; j++ )
				{
					ltList.Add( program[ i ].Tips[ j ] );
				}
			}
			labelTip = (LabelTip[])ltList.ToArray( typeof( LabelTip ) );
		}	// Programs

		/// <summary>
		/// プログラムのエントリポイントプロパティ
		/// </summary>
		public int EntryPoint
		{
			get
			{
				return mainStart;
			}
		}	// EntryPoint

		/// <summary>
		/// ワードの長さプロパティ
		/// </summary>
		public int Word_Length
		{
			get
			{
				return word.Length;
			}
		}	// Word_Length

		/// <summary>
		/// プログラムの長さプロパティ
		/// </summary>
		public int Program_Length
		{
			get
			{
				return program.Length;
			}
		}	// Program_Length

		/// <summary>
		/// プログラムプロパティ
		/// </summary>
		[System.Runtime.CompilerServices.IndexerName( "Program" )]
		public Program this[ int index ]
		{
			get
			{
				return program[ index ];
			}
		}	// Program

		/// <summary>
		/// ワードプロパティ
		/// </summary>
		public Word[] Words
		{
			get
			{
				return word;
			}
		}	// Words

		/// <summary>
		/// ラベル座標列プロパティ
		/// </summary>
		public LabelTip[] Tips
		{
			get
			{
				return labelTip;
			}
		}	// Tips
	}	// Programsクラス

	/// <summary>
	/// Programクラス
	/// </summary>
	/// <remarks>
	/// 新規プログラム
	/// </remarks>
	internal class Program
	{
		// フィールド
		int startPosition;
		string startLabel;
		bool main = false;
		Instruction end = null;
		ArrayList list = new ArrayList();
		/// <summary>
		/// Maps each label of this program to the absolute address of its line's first word; filled
		/// by Change_Instruction and Resolve_START, read by Resolve_START and Resolve_Operand.
		/// </summary>
		Hashtable labelPool = new Hashtable();

		Instruction[] inst = new Instruction[ 0 ];
		LabelTip[] labelTip = new LabelTip[ 0 ];

		/// <summary>
		/// モデル
		/// </summary>
		public Program( Instruction[] insts, bool isMain, ref int startIndex )
		{
			// セットアップ
			inst = insts;
			main = isMain;
			// Change_Instruction moves startIndex past this program's words, so orig keeps the
			// address of its first word for Resolve_START.
			int orig = startIndex;

			// START and END are the least a program holds; Programs records this plain Exception
			// as a LogicalException with the same message.
			if( inst.Length < 2 )
			{
				throw new Exception(
					"プログラムには最低限START, ENDが必要" );
			}

			// リテラルのアドレスをDCとして追加する
			Open_Adr();

			// プログラムの終わりにRETを付け加える
			Add_Ret();

			// 命令列からワードを生成していく
			Change_Instruction( ref startIndex );

			// プログラムの開始位置を解決する
			Resolve_START( inst[ 0 ], orig );

			// Operandのラベルを解決する
			Resolve_Operand();
		}	// Program

		/// <summary>
		/// =で始まるリテラルのアドレスをDCとしてプログラムの末尾に追加する
		/// </summary>
		private void Open_Adr()
		{
			Hashtable opAdr = new Hashtable();
			bool added = false;

			ArrayList insts = new ArrayList( inst );

			// Scans only the body between START and END; inserts go into the copy insts, so
			// indexes into inst stay valid.
			for( int i = 1; i < inst.Length - 1; i++ )
			{
				if( inst[ i ].Address.IsLabel )
				{
					if( inst[ i ].Address.Label_[ 0 ] == '=' )
					{
						if( ! added )
						{
							// Before the first literal DC, a RET goes just before END unless one
							// is already there, and the DCs follow it; e.g. START, LD, END becomes
							// START, LD, RET, DC, END.
							if( ( (Instruction)( insts[ insts.Count - 2 ] ) ).InstructionName != "RET" )
							{
								insts.Insert(
									insts.Count - 1, new RET( new string[]
										{ "", "RET", "", "", "" }, -1 ) );
							}
							added = true;
						}

						// A literal used twice gets a single DC, because opAdr records each
						// literal text once.
						if( ! opAdr.Contains( inst[ i ].Address.Label_ ) )
						{
							// The DC takes the literal text itself as its label, so the operand's
							// label later resolves to the DC's address.
							insts.Insert(
								insts.Count - 1, new DC( new string[]
								{ inst[ i ].Address.Label_, "DC", inst[ i ].Address.Value, "", "" }
									, -1, true ) );
							opAdr.Add( inst[ i ].Address.Label_, 0 );
						}
					}	// if
				}	// if
			}	// for
			inst = (Instruction[])( insts.ToArray( typeof( Instruction ) ) );
		}	// Open_Adr
		
		private void Add_Ret()
		{
			// Runs after Open_Adr, so when literals were added the instruction before END is a DC
			// and one more RET is placed after the data.
			if( inst[ inst.Length - 2 ].InstructionName != "RET" )
			{
				ArrayList insts = new ArrayList( inst );
				insts.Insert(
					insts.Count - 1, new RET(
					new string[] { "", "RET", "", "", "" }, -1 ) );
				inst = (Instruction[])( insts.ToArray( typeof( Instruction ) ) );
			}
		}	// Add_Ret

		/// <summary>
		/// 命令をラベルテーブルの生成とともにワードに置き換えていく
		/// </summary>
		private void Change_Instruction( ref int startIndex )
		{
			// プログラムがSTARTで始まり、ENDで終わってるかの確認
			if( inst[ 0 ].InstructionName != "START" )
			{
				throw new SyntaxException( -1, "START",
					"プログラムがSTARTで始まっていない" );
			}
			if( inst[ inst.Length - 1 ].InstructionName != "END" )
			{
				throw new SyntaxException( -1, "END",
					"プログラムがENDで終わっていない" );
			}

			// プログラムがSTART, ENDで挟まっていることは確認しているので
			// START, ENDの中身をwordに置き換えていく。
			// ここでラベル座標も用意しておく
			ArrayList tipList = new ArrayList();

			// The loop stops at the first END, which Programs put last in each group. Each word
			// added below advances startIndex by one, so a label gets the address of its line's
			// first word.
			for( int i = 1; inst[ i ].InstructionName != "END"; i++ )
			{
				// ラベルがあったら登録する。
				if( inst[ i ].Label.StrLabel != "" )
				{
					try
					{
						// Hashtable.Add throws on a duplicate key, which becomes the
						// duplicate-label SyntaxException.
						labelPool.Add( inst[ i ].Label.StrLabel, startIndex );
					}
					catch
					{
						throw new SyntaxException(
							inst[ i ].Line, inst[ i ].InstructionName,
							"ラベルが重複している" );
					}
				}

				// アセンブラ命令
				if( inst[ i ].InstType == InstructionType.ASSEMBLER )
				{
					if( inst[ i ].InstructionName == "DS" )
					{
						DS ds = (DS)( inst[ i ] );

						// DS reserves ds.Length words filled with 65535, with one tip per offset;
						// DS of 3 at address 10 gives tips 0, 1, 2 at 10, 11, 12.
						for( int j = 0; j < ds.Length; j++ )
						{
							// Tipsを追加する
							LabelTip tip = new LabelTip(
								ds.Label.StrLabel, j, startIndex );
							tipList.Add( tip );

							//　65535を追加する
							list.Add( new WordAddress( 65535, inst[ i ].Line ) );
							startIndex ++;
						}
					}
					else if( inst[ i ].InstructionName == "DC" )
					{
						DC dc = (DC)( inst[ i ] );

						// Each value takes one address; an int becomes a fixed word, and a string
						// becomes a FindLabel resolved later against labelPool or other programs'
						// START labels.
						for( int j = 0; j < dc.ValueList.Length; j++ )
						{
							// 値がラベルかもしれない
							// ラベルがあったらTipsを追加する
							if( dc.Label.StrLabel != "" )
							{
								LabelTip tip = new LabelTip(
									dc.Label.StrLabel, j, startIndex );
								tipList.Add( tip );
							}

							// ListにそのままWordAddressで追加しとく
							if( dc.ValueList[ j ] is int )
							{
								list.Add( new WordAddress(
									(int)( dc.ValueList[ j ] ), inst[ i ].Line ) );
							}
								// ラベルは別途解決する
							else if( dc.ValueList[ j ] is string )
							{
								list.Add( new FindLabel(
									(string)
									( dc.ValueList[ j ] ), inst[ i ].Line ) );
							}
							startIndex ++;
						}
					}	// if
				}
					// マクロ命令
				else if(
					inst[ i ].InstructionName == "IN" ||
					inst[ i ].InstructionName == "OUT" )
				{
					// IN and OUT take three words, the instruction word then one address word per
					// label; the first WordInstruction argument equals the word count here, as 1
					// and 2 do below.
					if( inst[ i ].InstructionName == "IN" )
					{
						IN mIn = (IN)( inst[ i ] );
						// 命令コードを詰める
						list.Add( new WordInstruction(
							3, inst[ i ], inst[ i ].Line ) );
						startIndex ++;

						// ラベルを詰める
						list.Add( new FindLabel(
							mIn.Input.StrLabel, inst[ i ].Line ) ); 
						startIndex ++;
						list.Add( new FindLabel(
							mIn.InputLength.StrLabel, inst[ i ].Line ) );
						startIndex ++;
					}
					else if( inst[ i ].InstructionName == "OUT" )
					{
						OUT mOut = (OUT)( inst[ i ] );
						// 命令コードを詰める
						list.Add( new WordInstruction(
							3, inst[ i ], inst[ i ].Line ) );
						startIndex ++;

						// ラベルを詰める
						list.Add( new FindLabel(
							mOut.Output.StrLabel, inst[ i ].Line ) ); 
						startIndex ++;
						list.Add( new FindLabel(
							mOut.OutputLength.StrLabel, inst[ i ].Line ) );
						startIndex ++;
					}
				}	// if
					// 通常命令
				else if(
					inst[ i ].InstructionName != "START" &&
					inst[ i ].InstructionName != "END" )
				{	// 引数がないかどうか
					// No label and an empty value means no operand and one word; otherwise an
					// instruction word plus an address word, e.g. an operand instruction at
					// address 4 fills 4 and 5.
					if( ( ! inst[ i ].Address.IsLabel ) &&
						( inst[ i ].Address.Value == "" ) )
					{
						list.Add( new WordInstruction( 1, inst[ i ], inst[ i ].Line ) );
						startIndex ++;
					}
					else
					{
						list.Add( new WordInstruction( 2, inst[ i ], inst[ i ].Line ) );
						startIndex ++;

						if( inst[ i ].Address.IsLabel )
						{
							list.Add( new FindLabel( inst[ i ].Address.Label_, inst[ i ].Line ) );
							startIndex ++;
						}
						else
						{
							list.Add( new WordAddress(
								inst[ i ].Address.IntValue, inst[ i ].Line ) );
							startIndex ++;
						}
					}	// if
				}
				else
				{	// START, ENDの位置が不適切
					throw new SyntaxException(
						inst[ i ].Line, "",
						"START, END の位置が不適切" );
				}
			}	// for

			labelTip = (LabelTip[])tipList.ToArray( typeof( LabelTip ) );
		}	// Change_Instruction

		/// <summary>
		/// プログラムの開始位置を解決する
		/// </summary>
		private void Resolve_START( Instruction start, int iniStart )
		{
			// 開始ラベルを保持
			startLabel = start.Label.StrLabel;

			// START::ラベル,デコードアドレス

			// アドレスラベルが指定されている場合
			if( start.Address.Label_ != "" )
			{
				// A START operand names a label in this program, which becomes the start; the
				// START label is added with that address too, and if it is already defined in the
				// body, Add throws and Programs records a LogicalException.
				if( labelPool.ContainsKey( start.Address.Label_ ) )
				{
					startPosition = (int)( labelPool[ start.Address.Label_ ] );
					labelPool.Add( start.Label.StrLabel, labelPool[ start.Address.Label_ ] );
				}
				else
				{
					throw new SyntaxException( start.Line, start.InstructionName,
						"STARTのAdrが未解決" );
				}
			}
				// 省略されている場合⇒プログラムの先頭位置
			else
			{
				// Without an operand the start is the program's first word, and the START label is
				// not put in labelPool, so references to it stay FindLabel until Programs resolves
				// them.
				startPosition = iniStart;
			}
		}	// Resolve_START

		/// <summary>
		/// オペランドのラベルを解決する
		/// </summary>
		private void Resolve_Operand()
		{
			for( int i = 0; i < list.Count; i++ )
			{
				// Labels missing from labelPool stay FindLabel for Programs; removing and
				// inserting at the same index keeps every word at its address.
				if( list[ i ] is FindLabel )
				{
					FindLabel fl = (FindLabel)( list[ i ] );
					if( labelPool.ContainsKey( fl.Label ) )
					{ 
						WordAddress word = new WordAddress( (int)( labelPool[ fl.Label ] ), fl.Line );
						list.RemoveAt( i );
						list.Insert( i, word );
					}
				}
			}
		}	// Resolve_Operand

		/// <summary>
		/// プログラムの開始アドレスプロパティ
		/// </summary>
		public int StartPosition
		{
			get{ return startPosition; }
		}

		/// <summary>
		/// プログラムの開始ラベルプロパティ
		/// </summary>
		public string StartLabel
		{
			get{ return startLabel; }
		}

		/// <summary>
		/// プログラムがメインプログラムならtrue
		/// </summary>
		public bool IsMain
		{
			get{ return main; }
		}	// IsMain

		/// <summary>
		/// ENDの命令行プロパティ
		/// </summary>
		public Instruction End_Row
		{
			get{ return end; }
			set{ end = value; }
		}

		/// <summary>
		/// オペランドの解決されてない部分のリスト
		/// </summary>
		public ArrayList List
		{
			get{ return list; }
		}

		/// <summary>
		/// ラベル座標プロパティ
		/// </summary>
		public LabelTip[] Tips
		{
			get{ return labelTip; }
		}

		/// <summary>
		/// ワードプロパティ
		/// </summary>
		[System.Runtime.CompilerServices.IndexerName( "Binary" )]
		public object this[ int index ]
		{
			get{ return list[ index ]; }
		}	// Binary
	}	// Programクラス

	/// <summary>
	/// FindLabel
	/// </summary>
	/// <remarks>
	/// ラベル解決用構造体
	/// </remarks>
	internal struct FindLabel
	{
		string label;
		int line;

		public FindLabel( string label, int line )
		{
			this.label = label;
			this.line = line;
		}	// FindLabel

		public string Label
		{
			get{ return label; }
		}	// Label

		public int Line
		{
			get{ return line; }
		}	// Line
	}	// FindLabelクラス
}	// namespace EvraLix.Assembler
