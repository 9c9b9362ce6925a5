/*
 * Base class of every instruction. It records the source line and holds the label, register,
 * address and index-register operands, which subclasses fill in while they parse. Each operand
 * field starts as an empty object, so an instruction without that operand gives empty text and -1
 * numbers rather than null. InstructionName maps the runtime type back to its mnemonic through a
 * chain of type tests; a class not listed there makes it throw, and so does ToString, which calls
 * it.
 */
namespace EvraLix.Assembler
{
	/// <summary>
	/// 命令の抽象クラス　ここで最低限必要だと決めています
	/// </summary>
	public abstract class Instruction
	{
		private int line;
		protected OperandType otype;
		protected InstructionType iType;
		protected Label label = new Label();
		protected GR gr = new GR();
		protected ADR adr = new ADR();
		protected XR xr = new XR();

		public Instruction(int line)
		{
			this.line = line;
		}

		// 情報を返すメソッド

		/// <summary>
		/// ソースにおける行数を返す
		/// </summary>
		public int Line
		{
			get
			{
				return line;
			}
		}

		/// <summary>
		/// 自分のラベルを返す
		/// </summary>
		public Label Label
		{
			get
			{
				return label;
			}
		}
		/// <summary>
		/// 命令コードを対応した文字列として返す
		/// </summary>
		public string InstructionName
		{
			get
			{
				// Each mnemonic here should match the one Instructions uses in its switch to
				// create the same class.
				if (this is LA_Word_Pairs.LD)
					return "LD";
				if (this is LA_Word_Pairs.ST)
					return "ST";
				if (this is LA_Word_Pairs.LAD)
					return "LAD";
				if (this is LA_Word_Pairs.ADDA)
					return "ADDA";
				if (this is LA_Word_Pairs.ADDL)
					return "ADDL";
				if (this is LA_Word_Pairs.SUBA)
					return "SUBA";
				if (this is LA_Word_Pairs.SUBL)
					return "SUBL";
				if (this is LA_Word_Pairs.AND)
					return "AND";
				if (this is LA_Word_Pairs.OR)
					return "OR";
				if (this is LA_Word_Pairs.XOR)
					return "XOR";
				if (this is LA_Word_Pairs.CPA)
					return "CPA";
				if (this is LA_Word_Pairs.CPL)
					return "CPL";
				if (this is LA_Word_Pairs.SLA)
					return "SLA";
				if (this is LA_Word_Pairs.SLL)
					return "SLL";
				if (this is LA_Word_Pairs.SRA)
					return "SRA";
				if (this is LA_Word_Pairs.SRL)
					return "SRL";
				if (this is LA_Word_Pairs.JPL)
					return "JPL";
				if (this is LA_Word_Pairs.JMI)
					return "JMI";
				if (this is LA_Word_Pairs.JNZ)
					return "JNZ";
				if (this is LA_Word_Pairs.JOV)
					return "JOV";
				if (this is LA_Word_Pairs.JZE)
					return "JZE";
				if (this is LA_Word_Pairs.JUMP)
					return "JUMP";
				if (this is LA_Word_Pairs.PUSH)
					return "PUSH";
				if (this is LA_Word_Pairs.POP)
					return "POP";
				if (this is LA_Word_Pairs.CALL)
					return "CALL";
				if (this is LA_Word_Pairs.RET)
					return "RET";
				if (this is LA_Word_Pairs.SVC)
					return "SVC";
				if (this is LA_Word_Pairs.NOP)
					return "NOP";
				if (this is START)
					return "START";
				if (this is END)
					return "END";
				if (this is DS)
					return "DS";
				if (this is DC)
					return "DC";
				if (this is IN)
					return "IN";
				if (this is OUT)
					return "OUT";
				if (this is RPUSH)
					return "RPUSH";
				if (this is RPOP)
					return "RPOP";
				else
					throw new System.Exception("内部エラー：命令コード");
			}
		}
		/// <summary>
		/// GRを返す
		/// </summary>
		public GR GeneralRegister
		{
			get
			{
				return gr;
			}
		}
		/// <summary>
		/// ADRを返す
		/// </summary>
		public ADR Address
		{
			get
			{
				return adr;
			}
		}

		/// <summary>
		/// XRを返す
		/// </summary>
		public XR IndexRegister
		{
			get
			{
				return xr;
			}
		}
		/// <summary>
		/// 命令の種類を返す
		/// </summary>
		public InstructionType InstType
		{
			get
			{
				return iType;
			}
		}
		/// <summary>
		/// 文字列として命令の内容を返す
		/// </summary>
		public override string ToString()
		{
			return "[" + line + "] " + label.StrLabel + " " + InstructionName + " " + gr.GR_STR + " " + adr.Label_ + " " + xr.XR_STR;
		}
	}
}
