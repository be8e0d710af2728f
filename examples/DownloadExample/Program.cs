// Download の例: DownloadExample host:port baseAddress targetFolder file...
// 各ファイルを http://host:port/baseAddress/file から targetFolder にダウンロードし、イベントを出力します。
using System;
using System.IO;
using System.Threading;
using Ralvanex.Utilities.ManualMan;

namespace Ralvanex.Utilities.ManualMan.Example
{
    static class Program
    {
        static void Main(string[] args)
        {
            if (args.Length < 4)
            {
                Console.WriteLine("DownloadExample host:port baseAddress targetFolder file...");
                return;
            }
            var fileInfo = new DownloadFileInfo();
            // Each argument from index 3 on names one file, and its target path joins targetFolder
            // with that name, so folder "out" and file "a.txt" give "out/a.txt".
            for (int i = 3; i < args.Length; i++)
            {
                fileInfo.Files.Add(new DownloadFileInfo.FileInfo { Uri = args[i], UseBaseAddress = true, TargetFilePath = Path.Combine(args[2], args[i]) });
            }
            var download = new Download(new HostInfo(args[0], args[1], null, null), fileInfo);
            // The main thread blocks on this event at the end of Main, and only the OnComplete
            // handler sets it, so the process stays alive until that event is raised.
            var completed = new ManualResetEvent(false);
            download.OnFileEnd += file => Console.WriteLine("end: " + file.Uri);
            download.OnDownloadingMessage += (file, message) => Console.WriteLine("message: " + file.Uri + ": " + message);
            download.OnError += (file, message) => Console.WriteLine("error: " + file.Uri + ": " + message);
            download.OnComplete += info => { Console.WriteLine("complete"); completed.Set(); };
            // The handlers are attached before Start so they are in place when it runs; if Start
            // returns false, LastErrorMessage is printed and Main exits without waiting.
            if (!download.Start())
            {
                Console.WriteLine("error: " + download.LastErrorMessage);
                return;
            }
            completed.WaitOne();
        }
    }
}
