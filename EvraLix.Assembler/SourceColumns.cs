using System;
using System.Text;
using System.Collections;

namespace EvraLix.Assembler
{
	/// <summary>
	/// SourceColumnsクラス
	/// </summary>
	/// <remarks>
	/// コメント等を除去したソースコードの行データを保持する
	/// </remarks>
	public class SourceColumns
	{
		SourceColumn[] sc;
		int length;

		/// <summary>
		/// モデル
		/// </summary>
		public SourceColumns( string source )
		{
			// 行ごとに区切る
			string[] temp = ( source.Split( new char[]{ '\n' } ) );
			ArrayList aList = new ArrayList();
			for( int i = 0; i < temp.Length; i++ )
			{
				aList.Add( temp[i] );
			}
			// Trailing blank lines are dropped, but index 0 is always kept, so blank lines inside
			// the text are still reported.
			for( int i = aList.Count - 1; i > 0; i-- )
			{
				string s = (string)( aList[ i ] );
				s = s.TrimEnd( new char[] { ' ', '\t', '\r' } );
				if( s.Length != 0 )
				{
					break;
				}
				aList.RemoveAt( i );
			}
			temp = (string[])( aList.ToArray( typeof( string ) ) );
			// 余分な空白、改行を除去する
			sc = new SourceColumn[ temp.Length ];
			for( int i = 0; i < temp.Length; i++ )
			{
				temp[ i ] = temp[ i ].TrimEnd( new char[] { ' ', '\t', '\r' } );
				if( temp[ i ].Length == 0 )
				{
					// The blank line's slot is left null, and SourceRows skips it.
					Exception_Collection.Add( new SyntaxException( i + 1, "", "空白行がある" ) );
				}
				else
				{
					sc[ i ] = new SourceColumn( temp[ i ], i );
				}
			}

			length = sc.Length;
		}	// SourceColumns

		/// <summary>
		/// ソースの行数プロパティ
		/// </summary>
		public int Length
		{
			get{ return length; }
		}	// Length

		/// <summary>
		/// ソースコラム
		/// </summary>
		[System.Runtime.CompilerServices.IndexerName( "Column" )]
		public SourceColumn this[ int index ]
		{
			get{ return sc[ index ]; }
		}	// Column

		/// <summary>
		/// 文書化メソッド
		/// </summary>
		public override string ToString()
		{
			StringBuilder answer = new StringBuilder();
			foreach( SourceColumn rr in sc )
			{
				answer.Append( rr.ToString() );
				answer.Append( "\n" );
			}
			return answer.ToString();
		}	// ToString
	}	// SourceColumnsクラス

	/// <summary>
	/// SourceColumn
	/// </summary>
	/// <remarks>
	/// ソースの行データを保持するクラス
	/// </remarks>
	public class SourceColumn
	{
		#region メンバ宣言
		string col;
		int line;
		bool comment;
		#endregion

		/// <summary>
		/// モデル
		/// </summary>
		public SourceColumn( string source, int line )
		{
			// A line is a comment if ";" is its first character after any blanks; a later ";"
			// only cuts off the rest of the line.
			if( source.TrimStart( new char[]{ ' ', '\t' } ).StartsWith( ";" ) )
			{
				comment = true;
			}
			else
			{
				comment = false;
			}

			// コメント部を切り落とす
			int commentStart = 0;

			bool ignore = false;
			for( ; commentStart < source.Length; commentStart ++ )
			{
				// 引用符の中の;はコメントとみなさない
				if( source[ commentStart ] == '\'' )
				{
					if( ignore )
					{
						ignore = false;
					}
					else
					{
						ignore = true;
					}
				}
				if( (!ignore ) && ( source[ commentStart ] == ';' ) )
				{
					break;
				}
			}

			if( commentStart < source.Length &&
				source[ commentStart ] == ';' )
			{
				source = source.Substring( 0, commentStart );
			}

			// 余分な空白を切る
			source = source.TrimEnd( new char[]{ ' ', '\t' } );

			// セットアップ
			col = source;
			// Stored one-based for messages, while the index passed in is zero-based.
			this.line = line + 1;
		}	// SourceColumn

		/// <summary>
		/// 行データプロパティ
		/// </summary>
		public string Column
		{
			get{ return col; }
		}	// Column

		/// <summary>
		/// 行番号プロパティ
		/// </summary>
		public int Line
		{
			get{ return line; }
		}	// Line

		/// <summary>
		/// 行コメントプロパティ
		/// </summary>
		public bool IsComment
		{
			get{ return comment; }
		}	// IsComment

		/// <summary>
		/// 文書化メソッド
		/// </summary>
		public override string ToString()
		{
			return line.ToString() + " : " + col;
		}	// ToString

	}	// SourceColumnクラス
}	// namespace EvraLix.Assembler
