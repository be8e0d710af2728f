/*
 * Downloads a list of files from a host one after another with WebClient, skips any file whose
 * remote ".md5" text matches the local file's MD5, and puts each new file in place through a
 * temporary file. Start checks Host and FileInfo, sets the processing flag, creates the client
 * once and calls StartDownloadFile. That method advances the DownloadFileInfo cursor and starts
 * one async transfer, and the completion handler calls it again, so the chain runs until
 * MoveToNext returns false or a cancel is seen. Abort only sets a flag, which is read by the
 * progress handler and before each file starts. DownloadComplete clears both flags so Start can be
 * called again.
 */
using System;
using System.Net;
using System.Windows.Forms;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Ralvanex.Utilities.ManualMan.Properties;

namespace Ralvanex.Utilities.ManualMan
{
    /// <summary>
    /// The download progress changed event handler.
    /// </summary>
    public delegate void DownloadProgressChangedEventHandler(DownloadProgressChangedEventArgs e);
    /// <summary>
    /// The download complete event handler.
    /// </summary>
    public delegate void DownloadCompleteEventHandler(DownloadFileInfo fileInfo);
    /// <summary>
    /// The download aborted event handler.
    /// </summary>
    public delegate void DownloadAbortedEventHandler(DownloadFileInfo.FileInfo file);
    /// <summary>
    /// The one file download end event handler.
    /// </summary>
    public delegate void OneFileDownloadEndEventHandler(DownloadFileInfo.FileInfo file);
    /// <summary>
    /// The show message event handler.
    /// </summary>
    public delegate void ShowMessageEventHandler(string message);
    /// <summary>
    /// The downloading message event handler.
    /// </summary>
    public delegate void DownloadingMessageEventHandler(DownloadFileInfo.FileInfo file, string message);
    /// <summary>
    /// The download error event handler.
    /// </summary>
    public delegate void DownloadErrorEventHandler(DownloadFileInfo.FileInfo file, string errorMessage);

    /// <summary>
    /// Download
    /// </summary>
    public class Download
    {
        #region EventHandler

        /// <summary>
        /// Event that occurs when the download progress is changed.
        /// </summary>
        public event DownloadProgressChangedEventHandler OnProgressChanged;
        /// <summary>
        /// WebClient raises its async events through the synchronization context current when
        /// DownloadFileAsync was called, so in a Windows Forms app these raisers normally run on
        /// the UI thread.
        /// </summary>
        private void ProgressChanged(DownloadProgressChangedEventArgs e)
        {
            if (this.OnProgressChanged != null) { this.OnProgressChanged(e); }
        }

        /// <summary>
        /// Event that occurs when the download is complete.
        /// </summary>
        public event DownloadCompleteEventHandler OnComplete;
        private void Complete(DownloadFileInfo fileInfo)
        {
            if (this.OnComplete != null) { this.OnComplete(fileInfo); }
        }

        /// <summary>
        /// Event that occurs when the download is aborted.
        /// </summary>
        public event DownloadAbortedEventHandler OnAborted;
        private void Aborted(DownloadFileInfo.FileInfo file)
        {
            if (this.OnAborted != null) { this.OnAborted(file); }
        }

        /// <summary>
        /// An event that occurs when a file download is finished.
        /// </summary>
        public event OneFileDownloadEndEventHandler OnFileEnd;
        private void OneFileDownloadEnd(DownloadFileInfo.FileInfo file)
        {
            if (this.OnFileEnd != null) { this.OnFileEnd(file); }
        }

        /// <summary>
        /// Event that occurs when the show message.
        /// </summary>
        public event ShowMessageEventHandler OnShowMessage;
        private void ShowMessage(string message)
        {
            if (this.OnShowMessage != null) { this.OnShowMessage(message); }
        }

        /// <summary>
        /// Event that occurs when the downloading message.
        /// </summary>
        public event DownloadingMessageEventHandler OnDownloadingMessage;
        private void DownloadingMessage(DownloadFileInfo.FileInfo file, string message)
        {
            if (this.OnDownloadingMessage != null) { this.OnDownloadingMessage(file, message); }
        }

        /// <summary>
        /// Event that occurs when the an error occured.
        /// </summary>
        public event DownloadErrorEventHandler OnError;
        private void Error(DownloadFileInfo.FileInfo file, string errorMessage)
        {
            if (this.OnError != null) { this.OnError(file, errorMessage); }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Assigned through Host, whose setter silently ignores values while IsProcessing is true,
        /// so the host cannot change under a running chain.
        /// </summary>
        HostInfo _hostInfo;
        /// <summary>
        /// HostInfo
        /// </summary>
        public HostInfo Host { get { return _hostInfo; } set { if (!this.IsProcessing) { _hostInfo = value; } } }

        /// <summary>
        /// Same rule as the host: assignments through FileInfo are dropped while a run is in
        /// progress.
        /// </summary>
        DownloadFileInfo _fileInfo;
        /// <summary>
        /// DownloadFileInfo
        /// </summary>
        public DownloadFileInfo FileInfo { get { return _fileInfo; } set { if (!this.IsProcessing) { _fileInfo = value; } } }

        /// <summary>
        /// Guarded by _lockProcessing because it is written by Start and DownloadComplete and read
        /// from the WebClient callbacks.
        /// </summary>
        bool _isProcessing;
        /// <summary>
        /// Value that determine of whether this downloader is being executed.
        /// </summary>
        public bool IsProcessing
        {
            get { lock (_lockProcessing) { return _isProcessing; } }
            private set { lock (_lockProcessing) { _isProcessing = value; } }
        }

        /// <summary>
        /// Set by Abort, and cleared by Start and DownloadComplete.
        /// </summary>
        bool _isCanceled;
        private bool IsCanceled
        {
            get { lock (_lockCanceled) { return _isCanceled; } }
            set { lock (_lockCanceled) { _isCanceled = value; } }
        }

        /// <summary>
        /// Created lazily by the first Start and reused by later runs.
        /// </summary>
        private WebClient _client;

        private object _lockProcessing = new object();
        private object _lockCanceled = new object();

        /// <summary>
        /// Last error message occured in this instance.
        /// </summary>
        public string LastErrorMessage { get { return _lastErrorMessage; } }
        /// <summary>
        /// Only Start failures and the hash helpers write this; transfer and move failures are
        /// reported through OnError instead.
        /// </summary>
        private string _lastErrorMessage = string.Empty;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes an instance of Download class.
        /// </summary>
        public Download() { }

        /// <summary>
        /// Initializes an instance of Download class.
        /// </summary>
        /// <param name="host">HostInfo</param>
        public Download(HostInfo host) { _hostInfo = host; }

        /// <summary>
        /// Initializes an instance of Download class.
        /// </summary>
        /// <param name="host">HostInfo</param>
        /// <param name="fileInfo">DownloadFileInfo</param>
        public Download(HostInfo host, DownloadFileInfo fileInfo)
        {
            _hostInfo = host;
            _fileInfo = fileInfo;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Start download.
        /// </summary>
        /// <returns>True if start is successful, false otherwise.</returns>
        public bool Start()
        {
            // The checks run in this order and return false without raising any event, so callers
            // must read LastErrorMessage.
            if (this.Host == null)
            {
                _lastErrorMessage = Resources.Error_HostInfoIsNotSet;
                return false;
            }

            // A FileInfo with an empty Files list is treated the same as no FileInfo.
            if (this.FileInfo == null || this.FileInfo.Files.Count < 1)
            {
                _lastErrorMessage = Resources.Error_DownloadFileInfoIsNotSet;
                return false;
            }

            if (this.IsProcessing)
            {
                _lastErrorMessage = Resources.Error_DownloadHasAlreadyBegun;
                return false;
            }

            // Both flags are set before the first file starts, because StartDownloadFile returns
            // at once when IsProcessing is false.
            this.IsProcessing = true;
            this.IsCanceled = false;

            // Handlers are attached only when the client is created; attaching them on every Start
            // would make each completion start the next file more than once.
            if (_client == null)
            {
                _client = new WebClient();
                _client.DownloadFileCompleted += new System.ComponentModel.AsyncCompletedEventHandler(_client_DownloadFileCompleted);
                _client.DownloadProgressChanged += new System.Net.DownloadProgressChangedEventHandler(_client_DownloadProgressChanged);
            }

            // If every file is skipped or fails before a transfer begins, the whole chain runs
            // synchronously here and OnComplete has already fired when Start returns true.
            this.StartDownloadFile();

            return true;
        }

        /// <summary>
        /// A pending Abort takes effect at the next progress event: CancelAsync leads to
        /// DownloadFileCompleted with Cancelled set.
        /// </summary>
        void _client_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            if (this.IsCanceled)
            {
                _client.CancelAsync();
                return;
            }

            this.ProgressChanged(e);
        }

        void _client_DownloadFileCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            // UserState is the FileInfo passed as the third argument to DownloadFileAsync in
            // StartDownloadFile.
            var fileInfo = (DownloadFileInfo.FileInfo)e.UserState;
            // A cancel ends the whole run instead of moving to the next file.
            if (e.Cancelled)
            {
                this.DownloadCanceled(fileInfo);
                return;
            }

            // A failed transfer is reported and the chain moves on to the next file without
            // retrying this one.
            if (e.Error != null)
            {
                this.Error(fileInfo, e.Error.Message);
                this.StartDownloadFile();
                return;
            }

            this.MoveFile(fileInfo);

            // OnFileEnd fires whether or not MoveFile succeeded; the outcome is only visible
            // through file.IsSuccess and OnError.
            this.OneFileDownloadEnd(fileInfo);
            this.StartDownloadFile();
        }

        /// <summary>
        /// Subscribers see OnAborted for the current file and then OnComplete for the whole list.
        /// Failures deleting the temp file are ignored so that completion is still reached.
        /// </summary>
        private void DownloadCanceled(DownloadFileInfo.FileInfo file)
        {
            this.Aborted(file);
            try
            {
                if (File.Exists(file.TempFilePath) == true) { File.Delete(file.TempFilePath); }
            }
            catch { }
            this.DownloadComplete(_fileInfo);
        }

        private void MoveFile(DownloadFileInfo.FileInfo file)
        {
            string errorMessage = string.Empty;
            bool error = false;
            // Tries the move MaxRetryCount + 1 times; for example, MaxRetryCount 2 gives attempts
            // 0, 1 and 2, with WaitForRetry after each failed attempt.
            for (int i = 0; i <= _fileInfo.MaxRetryCount; i++)
            {
                try
                {
                    // Any stale ".old" copy is removed first because File.Move throws when the
                    // destination already exists; the current target is then set aside under that
                    // name.
                    var oldFilePath = file.TargetFilePath + ".old";
                    if (File.Exists(oldFilePath) == true) { File.Delete(oldFilePath); }

                    if (File.Exists(file.TargetFilePath) == true)
                    {
                        // 現在の実施ファイルを退避する
                        File.Move(file.TargetFilePath, oldFilePath);
                    }

                    // 新しいファイルを移動
                    File.Move(file.TempFilePath, file.TargetFilePath);

                    // Reset on success so that an error from an earlier attempt does not survive.
                    errorMessage = string.Empty;
                    error = false;

                    file.IsSuccess = true;

                    // 完了したら古いファイルを削除
                    File.Delete(oldFilePath);
                }
                catch (Exception ex)
                {
                    errorMessage = ex.Message;
                    error = true;
                }
                if (error == false) { break; }
                this.WaitForRetry();
            }

            // Only the message from the last attempt is reported.
            if (error == true)
            {
                this.Error(file, errorMessage);
            }
        }

        /// <summary>
        /// Abort download.
        /// </summary>
        public void Abort()
        {
            // Only raises the flag. A running transfer stops at its next progress event, and
            // otherwise the run stops before the next file starts.
            this.IsCanceled = true;
        }

        /// <summary>
        /// Start download.
        /// </summary>
        private void StartDownloadFile()
        {
            this.StartDownloadFile(false);
        }

        /// <summary>
        /// Start download.
        /// </summary>
        /// <param name="retry">Is it retry?</param>
        private void StartDownloadFile(bool retry)
        {
            // Guards against callbacks that arrive after the run has finished or before Start.
            if (!this.IsProcessing) { return; }

            if (_client == null) { return; }

            // リトライでない場合は、次のファイルに移行
            bool hasNext = true;
            // The normal path advances the cursor to the next file in the list.
            if (retry == false)
            {
                hasNext = _fileInfo.MoveToNext();
            }
            else
            {
                _fileInfo.Current.RetryCount++;
                if (_fileInfo.Current.RetryCount > _fileInfo.MaxRetryCount)
                {
                    hasNext = _fileInfo.MoveToNext();
                }
                else
                {
                    this.WaitForRetry();
                }
            }
            // Running out of files is the normal end of a run and raises OnComplete.
            if (hasNext == false)
            {
                // 次のファイルが無いのでダウンロード完了
                this.DownloadComplete(_fileInfo);
                return;
            }

            var file = _fileInfo.Current;

            // Checked before each file, so an Abort between files stops the run before another
            // request is sent.
            if (this.IsCanceled)
            {
                this.DownloadCanceled(file);
                return;
            }

            string errorMessage;
            // An unbuildable URI is reported and the chain continues with the next file.
            var uri = GetUri(_hostInfo, file, out errorMessage);
            if (uri == null)
            {
                this.Error(file, errorMessage);
                this.StartDownloadFile();
                return;
            }

            // Runs synchronously on the calling thread and may wait through several retries before
            // the transfer starts.
            bool result = this.IsNecessaryToDownload(_client, file, uri);

            // Each skipped file starts the next one by a nested call, so a long run of skipped
            // files deepens the stack until a transfer starts or the list ends.
            if (result == false)
            {
                // ダウンロードの必要なし
                file.IsSuccess = true;
                file.IsSkipped = true;
                var message = Resources.Info_MatchHashValue + Resources.Info_NotDownload;
                this.DownloadingMessage(file, message);

                this.StartDownloadFile();
            }
            else
            {
                // Path.GetTempFileName creates an empty file, and the path is kept on the FileInfo
                // so later attempts reuse it.
                if (string.IsNullOrEmpty(file.TempFilePath) == true)
                {
                    try
                    {
                        file.TempFilePath = Path.GetTempFileName();
                    }
                    catch (Exception ex)
                    {
                        this.Error(file, ex.Message);
                        this.StartDownloadFile();
                        return;
                    }
                }

                // The file is passed as user state so the completion handler knows which entry
                // finished.
                _client.DownloadFileAsync(uri, file.TempFilePath, file);
            }
        }

        /// <summary>
        /// Returns false only when a remote hash exists and equals the local MD5, ignoring case;
        /// for example, remote "AB01" and local "ab01" match. A missing local file yields an empty
        /// string, which never equals a non-empty remote hash, so the file is downloaded.
        /// </summary>
        private bool IsNecessaryToDownload(WebClient client, DownloadFileInfo.FileInfo file, Uri uri)
        {
            // 元ファイルのハッシュ文字列を取得
            var remoteHashString = this.GetHashStringFromRemoteFile(client, uri);

            if (string.IsNullOrEmpty(remoteHashString) == true)
            {
                // リモートにハッシュファイルが無い場合はダウンロード
                return true;
            }
            else
            {
                // Stored even when the download goes ahead.
                file.HashString = remoteHashString;
            }

            // ローカルファイルのハッシュ文字列を取得
            var localHashString = this.GetHashStringFromFile(file.TargetFilePath);

            // 文字列比較
            if (string.Compare(remoteHashString, localHashString, true) == 0)
            {
                // ハッシュが一致したのでダウンロードの必要なし
                return false;
            }

            return true;
        }

        /// <summary>
        /// OnComplete is raised before the flags are cleared, so a handler that calls Start from
        /// OnComplete gets false because IsProcessing is still true.
        /// </summary>
        private void DownloadComplete(DownloadFileInfo fileInfo)
        {
            this.Complete(fileInfo);
            this.IsProcessing = false;
            this.IsCanceled = false;
        }

        /// <summary>
        /// Waits RetryWaitTicks milliseconds while pumping the message loop in 10 ms steps. This
        /// keeps the UI responsive and lets an Abort click be processed during the wait.
        /// </summary>
        private void WaitForRetry()
        {
            if (_fileInfo == null) { return; }

            int until = Environment.TickCount + _fileInfo.RetryWaitTicks;
            while (Environment.TickCount < until)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Gets a "System.Uri" of a specific file uri.
        /// </summary>
        /// <param name="hostInfo">HostInfo</param>
        /// <param name="fileInfo">FileInfo</param>
        /// <param name="errorMessage">Error description.</param>
        /// <returns>A "System.Uri" of a specific file uri.</returns>
        public static Uri GetUri(HostInfo hostInfo, DownloadFileInfo.FileInfo fileInfo, out string errorMessage)
        {
            errorMessage = string.Empty;
            char[] charsToTrim = { '/' };
            var scheme = Enum.GetName(typeof(HostInfo.Protocols), hostInfo.Protocol);
            var url = string.Format("{0}://{1}", scheme, hostInfo.HostName.Trim(charsToTrim));
            if (fileInfo.UseBaseAddress)
            {
                url += string.Format("/{0}/{1}", hostInfo.BaseAddress.Trim(charsToTrim), fileInfo.Uri.Trim(charsToTrim));
            }
            else
            {
                url += string.Format("/{0}", fileInfo.Uri.Trim(charsToTrim));
            }

            Uri result = null;
            try
            {
                // A malformed URL is caught here, so the method returns null with errorMessage
                // set.
                result = new Uri(url);
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
            }
            return result;
        }

        /// <summary>
        /// Gets a hash string from the file specified.
        /// </summary>
        /// <param name="client">The WebClient instance.</param>
        /// <param name="uri">A file to get the hash string.</param>
        /// <returns>Hash string</returns>
        public string GetHashStringFromRemoteFile(WebClient client, Uri uri)
        {
            // Starts the retry count at zero.
            return GetHashStringFromRemoteFile(client, uri, 0);
        }

        /// <summary>
        /// Gets a hash string from the file specified.
        /// </summary>
        /// <param name="client">The WebClient instance.</param>
        /// <param name="uri">A file to get the hash string.</param>
        /// <param name="retryCounter">Counter to retry.</param>
        /// <returns>Hash string</returns>
        public string GetHashStringFromRemoteFile(WebClient client, Uri uri, int retryCounter)
        {
            // An empty string means that no hash is available, which IsNecessaryToDownload treats
            // as a reason to download.
            if (client == null || uri == null) { return string.Empty; }
            try
            {
                // ファイル名に .md5 を追加したファイルパスを取得
                var remoteHashFilePath = uri.AbsoluteUri;
                // The hash file sits beside the target with ".md5" appended, for example
                // ".../a.pdf.md5".
                remoteHashFilePath += ".md5";

                // 新規サーバー上のファイルからハッシュ文字列を取得する
                byte[] data = client.DownloadData(remoteHashFilePath);
                // Decoded with the system default code page and returned untrimmed, so the file
                // must contain only the hex digest to match the local value.
                var result = Encoding.Default.GetString(data);

                return result;
            }
            catch (WebException wex)
            {
                // HTTP 404 means the server has no hash file, so there is no retry.
                if (wex.Response is HttpWebResponse && ((HttpWebResponse)wex.Response).StatusCode == HttpStatusCode.NotFound)
                {
                    // ハッシュファイルが見つからない
                    _lastErrorMessage = wex.Message;
                    return string.Empty;
                }
                else
                {
                    // リトライなら抜ける
                    if (retryCounter < _fileInfo.MaxRetryCount)
                    {
                        this.WaitForRetry();
                        retryCounter++;
                        return this.GetHashStringFromRemoteFile(client, uri, retryCounter);
                    }
                    _lastErrorMessage = wex.Message;
                    return string.Empty;
                }
            }
            catch (Exception ex)
            {
                // リトライなら抜ける
                if (retryCounter < _fileInfo.MaxRetryCount)
                {
                    this.WaitForRetry();
                    retryCounter++;
                    return this.GetHashStringFromRemoteFile(client, uri, retryCounter);
                }
                _lastErrorMessage = ex.Message;
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets a hash string from the file specified.
        /// </summary>
        /// <param name="filePath">A file to get the hash string.</param>
        /// <returns>Hash string</returns>
        public string GetHashStringFromFile(string filePath)
        {
            // The local hash is MD5 written as upper-case hex with the dashes removed; for
            // example, bytes 0xAB and 0x01 become "AB01".
            if (File.Exists(filePath))
            {
                try
                {
                    var file = new FileStream(filePath, FileMode.Open);
                    var md5 = MD5.Create();
                    byte[] data = md5.ComputeHash(file);
                    var result = BitConverter.ToString(data).Replace("-", "");
                    file.Close();
                    return result;
                }
                catch (Exception ex)
                {
                    _lastErrorMessage = ex.Message;
                    return string.Empty;
                }
            }
            // A missing file sets LastErrorMessage but returns the same empty string as a read
            // failure.
            _lastErrorMessage = Resources.Error_NotFoundFile;
            return string.Empty;
        }

        #endregion
    }
}
