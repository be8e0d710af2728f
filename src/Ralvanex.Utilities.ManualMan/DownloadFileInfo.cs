using System.Collections.Generic;

namespace Ralvanex.Utilities.ManualMan
{
    /// <summary>
    /// The list of files to download.
    /// </summary>
    public class DownloadFileInfo
    {
        /// <summary>
        /// A file to download.
        /// </summary>
        public class FileInfo
        {
            /// <summary>
            /// Gets or sets the file's address on the host.
            /// </summary>
            public string Uri { get; set; }

            /// <summary>
            /// Gets or sets whether Uri is relative to the host's BaseAddress.
            /// </summary>
            public bool UseBaseAddress { get; set; }

            /// <summary>
            /// Gets or sets the path the file is downloaded to.
            /// </summary>
            public string TargetFilePath { get; set; }

            /// <summary>
            /// Gets or sets the temporary file the download is written to before it is moved.
            /// </summary>
            public string TempFilePath { get; set; }

            /// <summary>
            /// Gets or sets the hash string read from the host.
            /// </summary>
            public string HashString { get; set; }

            /// <summary>
            /// Gets or sets how many times the download has been retried.
            /// </summary>
            public int RetryCount { get; set; }

            /// <summary>
            /// Gets or sets whether the file is in place.
            /// </summary>
            public bool IsSuccess { get; set; }

            /// <summary>
            /// Gets or sets whether the download was not needed.
            /// </summary>
            public bool IsSkipped { get; set; }
        }

        #region Properties

        private List<FileInfo> _files = new List<FileInfo>();
        /// <summary>
        /// Files to download.
        /// </summary>
        public List<FileInfo> Files { get { return _files; } }

        /// <summary>
        /// Starts before the first file, so Current is null until the first MoveToNext call moves
        /// the index to 0.
        /// </summary>
        private int _index = -1;
        /// <summary>
        /// The file being downloaded.
        /// </summary>
        public FileInfo Current { get { return (_index >= 0 && _index < _files.Count) ? _files[_index] : null; } }

        /// <summary>
        /// Defaults to three retries. The tests set 0 and still expect the single try to move the
        /// file into place.
        /// </summary>
        private int _maxRetryCount = 3;
        /// <summary>
        /// How many times a failed step is tried again.
        /// </summary>
        public int MaxRetryCount { get { return _maxRetryCount; } set { _maxRetryCount = value; } }

        private int _retryWaitTicks = 1000;
        /// <summary>
        /// Milliseconds to wait before a retry.
        /// </summary>
        public int RetryWaitTicks { get { return _retryWaitTicks; } set { _retryWaitTicks = value; } }

        #endregion

        /// <summary>
        /// Moves to the next file.
        /// </summary>
        /// <returns>False after the last file.</returns>
        public bool MoveToNext()
        {
            // The index stops at Count, so later calls keep returning false and Current stays
            // null. An empty list gives false on the first call.
            if (_index < _files.Count) { _index++; }
            return _index < _files.Count;
        }
    }
}
