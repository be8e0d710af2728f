/*
 * Utilities.cs
 * NsViewerの共通処理
 */

using System.IO;
using System.Text;

namespace Ralvanex.NextScreen.NextScreenViewer
{
	public class Utilities
	{
		/// <summary>
		/// デフォルトのスケジュール情報 (空のスケジュール) の channel.xml を作成します。
		/// </summary>
		/// <param name="path">channel.xml のパス</param>
		/// <param name="overwrite">trueの場合、既にあるファイルを上書きします。</param>
		public static void CreateDefaultChannelFile(string path, bool overwrite)
		{
			// An existing file is kept unless overwrite is true. A missing folder makes
			// WriteAllText throw to the caller.
			if (File.Exists(path) && overwrite == false) { return; }
			File.WriteAllText(path, "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n<Channel />\r\n", Encoding.UTF8);
		}
	}
}
