namespace EvraLix.Assembler
{
	/// <summary>
	/// Editor上での入力補助（予測変換）用情報
	/// </summary>
	public class LabelTip
	{
		private string labelName = "";
		/// <summary>
		/// Offset from the label; non-zero values display as "LABEL+n".
		/// </summary>
		private int add = 0;
		private int address = 0;

		/// <summary>
		/// ラベルに付随して表示する情報を含んだインスタンスを作成
		/// </summary>
		/// <param name="label">ラベル</param>
		/// <param name="add">定数値</param>
		/// <param name="address">アドレス</param>
		public LabelTip(string label, int add, int address)
		{
			labelName = label;
			this.add = add;
			this.address = address;
		}

		/// <summary>
		/// リストに表示される文字
		/// </summary>
		public string LabelName
		{
			get
			{
				if (add == 0)
					return labelName;
				// Example: label "DATA" with add 2 shows "DATA+2".
				return labelName + "+" + add;
			}
		}

		/// <summary>
		/// ラベルが参照するアドレス
		/// </summary>
		public int Address
		{
			get
			{
				return address;
			}
		}


		/// <summary>
		/// LabelNameを返す
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return LabelName;
		}
	}
}
