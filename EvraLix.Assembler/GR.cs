/*
 * Represents a general register written "GR0" to "GR7". IsGR requires exactly three characters
 * with a last digit from 0 to 7; the constructor validates with it and keeps the digit in GR_Num.
 * The parameterless constructor leaves an empty name and the number -1, which Instruction uses
 * when there is no register.
 */
namespace EvraLix.Assembler
{
	/// <summary>
	/// GRのクラス
	/// </summary>
	public class GR
	{
		private string gr = "";
		private int grNum = -1;
		public GR(string gr)
		{
			if (IsGR(gr))
			{
				this.gr = gr;
				grNum = int.Parse(gr.Substring(2, 1));
			}
			else
				throw new System.Exception("GRの書式に問題");
		}

		public GR()
		{
		}

		/// <summary>
		/// GRの文字列の判定
		/// </summary>
		public static bool IsGR(string gr)
		{
			///GRという文字が配置されレジスターが０から７の間にあれば　Trueを返し最後に間違いならfalseを返す
			//GR かどうか

			if (gr.Length != 3)
				return false;
			if (gr[0] == 'G' && gr[1] == 'R' && char.IsDigit(gr[2]))
			{
				int work = int.Parse(gr[2].ToString());
				if (work >= 0 && work <= 7)
					return true;
			}
			return false;
		}

		///<summary>
		///型GRをstring型に返す
		///</summary>
		public string GR_STR
		{
			get
			{
				return gr;
			}
		}

		///<summary>
		///GRの値を返す
		///</summary>
		public int GR_Num
		{
			get
			{
				return grNum;
			}
		}
	}
}
