/*
 * Represents an index register written "GR1" to "GR7". IsXR accepts only those and excludes "GR0",
 * while the constructor validates with GR.IsGR and so also accepts "GR0". The parameterless
 * constructor gives an empty name and the number -1, used when no index register is given.
 */
namespace EvraLix.Assembler
{
	/// <summary>
	/// XRを表現するクラス
	/// </summary>
	public class XR
	{
		private string xr = "";
		private int xrNum = -1;

		public XR(string xr)
		{
			if (GR.IsGR(xr))
			{
				this.xr = xr;
				xrNum = int.Parse(xr.Substring(2, 1));
			}
			else
				throw new System.Exception("XRの書式に問題");
		}

		public XR()
		{
		}

		///<summary>
		///命令がGR かつ xrがレジスタであることを判定する
		///</summary>
		public static bool IsXR(string xr)
		{
			if (xr.Length != 3)
				return false;
			if (xr[0] == 'G' && xr[1] == 'R' && char.IsDigit(xr[2]))
			{
				int work = int.Parse(xr[2].ToString());
				if (work > 0 && work <= 7)
					return true;
			}
			return false;
		}

		///<summary>
		///文字列で XRを返すプロパティ
		///</summary>
		public string XR_STR
		{
			get
			{
				return xr;
			}
		}

		///<summary>
		///XRの番号を返す
		///</summary>
		public int XR_Num
		{
			get
			{
				return xrNum;
			}
		}
	}
}
