using System.Collections;

namespace EvraLix.Assembler
{
		///<summary>命令の種類</summary>
		///<remarks>標準命令, マクロ命令, アセンブラ命令</remarks>
		public enum InstructionType
		{
			///<summary>標準命令</summary>
			STANDARD,
			///<summary>アセンブラ命令</summary>
			ASSEMBLER,
			///<summary>マクロ命令</summary>
			MACRO
		}

		///<summary>標準命令の命令の意味的な種類</summary>
		///<remarks>
		///メモリ関係命令, 算術論理演算命令, 比較命令
		///シフト演算命令, ジャンプ命令, スタック操作命令
		///コール関係命令, その他
		///</remarks>
		enum StandardInstructionType
		{
			//メモリ関係命令
			MEMORY,
			//算術論理演算命令
			CALC,
			//比較命令
			COMPARE,
			//シフト演算命令
			SIFT,
			//ジャンプ命令
			JUMP,
			//スタック操作命令
			STACK,
			//コール関係命令
			CALL,
			//その他
			OTHER
		}

		///<summary>オペランドの組み合わせ</summary>
		///<remarks>GR, GR / GR, ADR / GR, ADR, XR / GR</remarks>
		public enum OperandType
		{
			///<summary>GR, GR</summary>
			GR_GR,
			///<summary>GR, ADR</summary>
			GR_ADR,
			///<summary>GR, ADR, XR</summary>
			GR_ADR_XR,
			///<summary>ADR</summary>
			ADR,
			///<summary>ADR, XR</summary>
			ADR_XR,
			///<summary>GR</summary>
			GR,
			///<summary>ラベル, ラベル</summary>
			LABEL_LABEL,
            ///<summary>オペランドなし</summary>
            NONE
		}

		///<summary>ワード</summary>
		///<remarks>既存の命令, マクロ命令, アセンブラ命令のためのワード</remarks>
		internal interface IWord
		{
            ///<summary>内部のワードのBitArrayコピーを返す</summary>
			BitArray GetBitWord();
			
            ///<summary>符号のない10進数表現で返す</summary>
			int GetValue();

            ///<summary>符号付きの10進数表現で返す</summary>
			int GetSignedValue();

			///<summary>16進数値文字列値で返す</summary>
			string GetHexValue();

			///<summary>符号なし32bit整数ビュー値で返す</summary>
			string GetUnsignedInt32Value();
			
			///<summary>符号付き32bit整数ビュー値で返す</summary>
			string GetSignedInt32Value();
			
			///<summary>文字値で返す</summary>
			string GetCharValue();
		}

		///<summary>受け付けるオペランドの組み合わせ（Checker.Checkが is で判定する）</summary>
		internal interface INONE {}
		internal interface IADR {}
		internal interface IGR {}
		internal interface IGR_GR {}
		internal interface IGR_ADR {}
		internal interface IGR_ADR_XR {}
		internal interface IADR_XR {}
		internal interface ILABEL_LABEL {}

	//命令の種類
	public enum InstType {
		/// <summary>
		/// The members are ordered differently from InstructionType: MACRO is 1 here and 2 there.
		/// Convert between the two by name, not by cast.
		/// </summary>
		STANDARD,   //標準命令
		MACRO,      //マクロ命令
		ASSEMBLER   //アセンブラ命令
	};
}
