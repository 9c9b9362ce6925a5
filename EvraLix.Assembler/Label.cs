/*
 * Represents a label name. IsLabel accepts 1 to 8 characters, an uppercase first letter and then
 * only uppercase letters or digits, so "LOOP1" passes while "1A", "Loop" and the nine-letter
 * "ABCDEFGHI" fail. The two-argument constructor stores its text unchecked, and the parameterless
 * one gives an empty name.
 */
namespace EvraLix.Assembler
{
	/// <summary>
	/// ラベルを表現するクラス
	/// </summary>
	public class Label
	{
		private string label = "";
		public Label(string label)
		{
			if (IsLabel(label))
				this.label = label;
			else
				throw new System.Exception("ラベル書式に問題");
		}

		public Label(string label, bool bCon)
		{
			this.label = label;
		}

		public Label()
		{
		}

		///<summary>
		///Labelの文字列として正当かを判定する
		///</summary>
		public static bool IsLabel(string label)
		{
			if (label == "")
				return false;
			if (label.Length > 8)
				return false;
			if (!char.IsUpper(label[0]))
				return false;

			int i;
			for (i = 1; i < label.Length; i++)
			{
				if (!char.IsDigit(label[i]) && !char.IsUpper(label[i]))
					break;
			}
			if (i == label.Length)
				return true;
			return false;
		}

		///<summary>
		///文字列として定義したラベルを返すメソッド
		///</summary>
		public string StrLabel
		{
			get
			{
				return label;
			}
		}
	}
}
