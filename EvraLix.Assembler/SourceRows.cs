/*
 * Splits cleaned source lines into Row records of label, instruction and up to three operands, and
 * keeps the rows that carry an instruction. Null slots and comment lines from SourceColumns are
 * skipped. A line that Row can't parse is recorded in Exception_Collection with its line number
 * and dropped, so later lines are still read. Row also sorts each instruction into macro,
 * assembler or standard by name.
 */
using System;
using System.Text;
using System.Collections;

namespace EvraLix.Assembler
{
	/// <summary>
	/// SourceRowsクラス
	/// </summary>
	/// <remarks>
	/// 整形したソースの内容を行単位で保持する
	/// 実体はRow
	/// </remarks>
	public class SourceRows
	{
		Row[] row = null;
		Row[] baseRow;
		int length;

		/// <summary>
		/// モデル
		/// </summary>
		public SourceRows( SourceColumns sc )
		{
			ArrayList baseArr = new ArrayList();

			for( int i = 0; i < sc.Length; i++ )
			{
				try
				{
					if( sc[ i ] != null && ! sc[ i ].IsComment )
					{
						Row row = new Row( sc[ i ] );
						baseArr.Add( row );
					}
				}
				catch( Exception ex )
				{
					// Row throws plain exceptions without a line; wrapping here adds sc[i].Line to
					// the recorded error.
					Exception_Collection.Add( new SyntaxException( sc[ i ].Line, "", ex.Message ) );
					continue;
				}
			}
			baseRow = (Row[])( baseArr.ToArray( typeof( Row ) ) );

			ArrayList list = new ArrayList();
			for( int i = 0; i < baseArr.Count; i++ )
			{
				Row row = (Row)( baseArr[ i ] );
				if( row.Instruction == "" )
				{
					list.Add( row );
				}
			}
			foreach( object o in list )
			{
				baseArr.Remove( o );
			}

			row = (Row[])( baseArr.ToArray( typeof( Row ) ) );
			// Having no rows is recorded, not thrown, so Length becomes 0.
			if( row.Length == 0 )
			{
				Exception_Collection.Add( new SyntaxException( -1, "", "命令コードがない" ) );
			}

			length = row.Length;
		}	// SourceRows

		/// <summary>
		/// Rowsプロパティ
		/// </summary>
		public int Length
		{
			get{ return length; }
		}	// Length

		/// <summary>
		/// Rowプロパティ
		/// </summary>
		[System.Runtime.CompilerServices.IndexerName( "Row" )]
		public Row this[ int index ]
		{
			get{ return row[ index ]; }
		}	// Row

		/// <summary>
		/// 文書化メソッド
		/// </summary>
		public override string ToString()
		{
			StringBuilder answer = new StringBuilder();
			foreach( Row rr in row )
			{
				answer.Append( rr.ToString() + "\n" );
			}
			return answer.ToString();
		}	// ToString
	}	// SourceRow

	/// <summary>
	/// Rowクラス
	/// </summary>
	/// <remarks>
	/// ソースの内容を要素ごとに区切ったものを保持する
	/// </remarks>
	public class Row
	{
		#region メンバ宣言

		InstType type;
		string label = "";
		string instruction = "";
		string arg1 = "";
		string arg2 = "";
		string arg3 = "";
		int line = -1;

		/// <summary>
		/// モデル
		/// </summary>
		public Row( SourceColumn sc )
		{
			line = sc.Line;

			// Tabs become spaces so one separator rule applies; e.g. "LOOP\tLD\tGR1,X" gives label
			// LOOP, instruction LD and operand text GR1,X.
			string source = sc.Column.Replace( "\t", " " );
			string[] answer =  { "", "", "" };

			// ラベルを取り出し
			int read = 0;
			if( source.Length == 0 )
			{
				throw new Exception( "命令構成要素が足りない" );
			}

			// A label exists only when the line starts with a non-space, and it runs up to the
			// first space.
			if( source[ 0 ] != ' ' )
			{
				answer[ 0 ] = "";
				for( read = 0; source.Length > read; read ++ )
				{
					if( source[ read ] != ' ' )
					{
						answer[ 0 ] += source[ read ];
					}
					else
					{
						break;
					}
				}
			}	// if

			// 命令の取り出し
			for( ; source.Length > read && source[ read ] == ' '; read ++ );

			// Nothing after the label and blanks means no instruction, e.g. a line holding only
			// LOOP.
			if( source.Length <= read )
			{
				throw new Exception( "命令構成要素が足りない" );
			}

			for( ; source.Length > read && source[ read ] != ' '; read ++ )
			{
				answer[ 1 ] += source[ read ];
			}

			// 命令文字列の中身がない、STARTにラベルが入ってない
			if( answer[ 1 ].Length == 0 )
			{
				throw new Exception( "命令がない" );
			}

			// Programs matches cross-program references against START labels, so START must carry
			// one.
			if( answer[ 1 ] == "START" &&
				answer[ 0 ] == "" )
			{
				throw new Exception( "STARTにはラベルが必要" );
			}
			
			// オペランドの取り出し
			answer[ 2 ] = "";
			for( ; source.Length > read && source[ read ] == ' '; read ++ );

			// オペランドを取り出す
			//   オペランドを持たない命令のことは命令セットで考える
			if( source.Length > read )
			{
				// Everything after the blanks is kept, inner spaces included; e.g. "GR1, X" splits
				// into "GR1" and " X".
				answer[ 2 ] = source.Substring( read );
			}

			label = answer[ 0 ];
			instruction = answer[ 1 ];

			// DCだった場合は,での切り分けをしない
			if( instruction == "DC" )
			{
				// DC gets its whole operand text in Arg1; Arg2 and Arg3 stay empty.
				arg1 = answer[ 2 ];
			}
			else
			{
				// Split returns at least one element, so Arg1 is always set; fields past the third
				// are dropped, e.g. "A,B,C,D" keeps A, B and C.
				string[] args = answer[ 2 ].Split( new char[] { ',' } );

				if( args.Length > 0 )
				{
					arg1 = args[ 0 ];
					if( args.Length > 1 )
					{
						arg2 = args[ 1 ];
						if( args.Length > 2 )
						{
							arg3 = args[ 2 ];
						}
					}
				}
			}	// if

			// 命令タイプの決定
			if(
				instruction == "IN" ||
				instruction == "OUT" ||
				instruction == "RPUSH" ||
				instruction == "RPOP" )
			{
				// The type is decided by name only; any name not listed here, known or not, counts
				// as standard.
				type = InstType.MACRO;
			}
			else if( 
				instruction == "START" ||
				instruction == "END" ||
				instruction == "DC" ||
				instruction == "DS" )
			{
				type = InstType.ASSEMBLER;
			}
			else
			{
				type = InstType.STANDARD;
			}
		}	// Row

		/// <summary>
		/// 命令を実行可能にするために分解した行単位の命令タイププロパティ
		/// </summary>
		public InstType Type
		{
			get{ return type; }
		}	// Type

		/// <summary>
		/// ラベルプロパティ
		/// </summary>
		public string Label
		{
			get{ return label; }
		}	// Label

		/// <summary>
		/// 命令プロパティ
		/// </summary>
		public string Instruction
		{
			get{ return instruction; }
		}	// Instruction

		/// <summary>
		/// 第一オペランドプロパティ
		/// </summary>
		public string Arg1
		{
			get{ return arg1; }
		}	// Arg1

		/// <summary>
		/// 第二オペランドプロパティ
		/// </summary>
		public string Arg2
		{
			get{ return arg2; }
		}	// Arg2

		/// <summary>
		/// 第三オペランドプロパティ
		/// </summary>
		public string Arg3
		{
			get{ return arg3; }
		}	// Arg3

		/// <summary>
		/// 行番号プロパティ
		/// </summary>
		public int Line
		{
			get{ return line; }
		}

		/// <summary>
		/// 文書化メソッド
		/// </summary>
		public override string ToString()
		{
			string answer;
			// Fixed widths line the rows up: line right-aligned in 3, label left-aligned in 9,
			// instruction in 6, then the operands.
			answer = string.Format(
				"{0,3} : {1,-9}{2,-6}{3} {4} {5}",
				line, label, instruction, arg1, arg2, arg3 );
			return answer;
		}	// ToString

		#endregion
	}	// Row
}	// namespace EvraLix.Assembler
