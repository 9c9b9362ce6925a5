/*
 * Drives one assembly run. The source text passes through SourceColumns, SourceRows, Instructions
 * and Programs in that order, and after each stage the count of Exception_Collection.Get() is
 * tested; the first stage that leaves errors ends the run with false. Words and Tips are copied
 * from Programs only on success. MainStart reads ps directly, so it throws a
 * NullReferenceException until Programs has been built. Execute tests the collection without
 * emptying it first; Exception_Clear is what empties it.
 */
using System;
using System.Collections;
using System.Text;

namespace EvraLix.Assembler
{
	public class Assembler
	{
		string source;
		SourceColumns sc;
		SourceRows rows;
		Programs ps;
		Word[] words;
		LabelTip[] tips;


		public string Source
		{
			get
			{
				return source;
			}
		}
		public Word[] Words
		{
			get
			{
				return words;
			}
		}
		public int MainStart
		{
			get
			{
				return ps.EntryPoint;
			}
		}
		public LabelTip[] Tips
		{
			get
			{
				return tips;
			}
		}
		public ArrayList ExcepCollection
		{
			get
			{
				return Exception_Collection.Get();
			}
		}

		public void Exception_Clear()
		{
			Exception_Collection.Get().Clear();
		}

		public Assembler(string source)
		{
			this.source = source;
		}

		public void Jikkou()
		{
			if (Execute(this.source) == false)
			{
			}
			else
			{
				StringBuilder sb;


				for (int i = 0; i < words.Length; i++)
				{
					sb = new StringBuilder();
					sb.AppendFormat("{0,4}[{1,6}]  {2}", i, words[i].Line, words[i]);
				}
			}
		}

		/// <summary>
		/// 文字列でソースを得て、アセンブルを行い、エラーを溜め込む
		/// </summary>
		/// <param name="source">ソースコード</param>
		private bool Execute(string source)
		{
			try
			{
				sc = new SourceColumns(source);

				if (Exception_Collection.Get().Count != 0)
				{
					Show_Err();
					return false;
				}

				try
				{
					// Exceptions from SourceRows are recorded as a LogicalException, so the count
					// check below stops the run the same way it does for the other stages.
					rows = new SourceRows(sc);
				}
				catch (System.Exception e)
				{
					Exception_Collection.Add(new LogicalException(e.Message));
				}
				if (Exception_Collection.Get().Count != 0)
				{
					Show_Err();
					return false;
				}


				Instructions insts = new Instructions(rows);

				if (Exception_Collection.Get().Count != 0)
				{
					Show_Err();
					return false;
				}

				ps = new Programs(insts.Insts);

				if (Exception_Collection.Get().Count != 0)
				{
					Show_Err();
					return false;
				}

				words = ps.Words;
				tips = ps.Tips;
				return true;
			}
			catch (System.Exception e)
			{
				// Unexpected exceptions end assembly as a failure with their message as an error.
				Exception_Collection.Add(new LogicalException(e.Message));
				return false;
			}
		}
		public void Show_Err()
		{
			ArrayList list = Exception_Collection.Get();
			for (int i = 0; i < list.Count; i++)
			{
				object e = list[i];
				object x = list[i];
			}
		}
	}
}
