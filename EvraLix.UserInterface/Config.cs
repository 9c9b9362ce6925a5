namespace EvraLix.UserInterface
{
    /// <summary>
    /// Configuration クラスの概要の説明です。
    /// </summary>
    public class Config
    {
        // フォントデータ
        public string FontName;
        /// <summary>
        /// Font size in points, passed straight to the Font constructor in Edit_Tab.ConfigChange.
        /// </summary>
        public int FontSize;

        // 色データ
        public int[] ForeColor;
        /// <summary>
        /// Read as three entries, red, green, blue, each 0 to 255; a shorter array throws there.
        /// </summary>
        public int[] BackColor;

		// 初期化
		public Config()
		{
		}
    }
}
