/*
 * Writes timestamped, tab-separated lines to one log file. The file starts over once its last
 * write is older than the given number of days. Each Write opens and closes the file, creating its
 * folder first, and catches and discards any exception, so logging errors never reach the caller.
 */
using System;
using System.IO;
using System.Text;

namespace Ralvanex.NextScreen
{
    /// <summary>
    /// NextScreenのログファイルに1行ずつ書き込みます。
    /// </summary>
    public class NsLog
    {
        /// <summary>
        /// ログの種類
        /// </summary>
        public enum Types
        {
            Information,
            Warning,
            Error,
            Fatal
        }

        private string path;
        private int days;

        /// <summary>
        /// ログを作成します。
        /// </summary>
        /// <param name="path">ログファイルのパス</param>
        /// <param name="days">ログを保持する日数。最後の書き込みがこれより古いログは新しく始めます。</param>
        public NsLog(string path, int days)
        {
            this.path = path;
            this.days = days;
        }

        /// <summary>
        /// 日付、時刻、種類とメッセージを1行書き込みます。
        /// </summary>
        public void Write(Types type, string message)
        {
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(path));

                // This decides between append and start over. With days 30, a file last written 31
                // days ago is overwritten by the next Write, which is what
                // LogOlderThanItsDaysStartsAfresh checks.
                bool append = File.Exists(path) && File.GetLastWriteTime(path) > DateTime.Now.AddDays(-days);
                using (StreamWriter sw = new StreamWriter(path, append, Encoding.UTF8))
                {
                    sw.WriteLine(DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + "\t" + type + "\t" + message);
                }
            }
            catch
            {
            }
        }
    }
}
