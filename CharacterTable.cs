/*
 * Exposes a single static Hashtable, null until something assigns it.
 */
using System.Collections;

///<summary>ハッシュテーブルを保持する</summary>
internal class CharacterTable
{
	internal static Hashtable s;
}
