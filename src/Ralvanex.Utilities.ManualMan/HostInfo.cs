namespace Ralvanex.Utilities.ManualMan
{
    /// <summary>
    /// Host info.
    /// </summary>
    public class HostInfo
    {
        #region HostName プロパティ

        private string _hostName;
        /// <summary>
        /// Gets or sets a host name.
        /// </summary>
        /// <value>
        /// Host name.
        /// </value>
        public string HostName
        {
            get { return _hostName; }
            set { _hostName = value; }
        }

        #endregion

        #region BaseAddress プロパティ

        private string _baseAddress;
        /// <summary>
        /// Gets or sets a BaseAddress.
        /// </summary>
        /// <value>BaseAddress</value>
        public string BaseAddress
        {
            get { return _baseAddress; }
            set { _baseAddress = value; }
        }

        #endregion

        #region LoginName プロパティ

        private string _loginName;
        /// <summary>
        /// Gets or sets a login name.
        /// </summary>
        /// <value>
        /// Login name.
        /// </value>
        public string LoginName
        {
            get { return _loginName; }
            set { _loginName = value; }
        }

        #endregion

        #region Password プロパティ

        private string _password;
        /// <summary>
        /// Gets or sets a password.
        /// </summary>
        /// <value>
        /// Password.
        /// </value>
        public string Password
        {
            get { return _password; }
            set { _password = value; }
        }

        #endregion

        #region SslEnabled プロパティ

        private bool _sslEnabled;
        /// <summary>
        /// Gets or sets whether enabled Ssl.
        /// </summary>
        public bool SslEnabled
        {
            get { return _sslEnabled; }
            set { _sslEnabled = value; }
        }

        #endregion

        #region UsePassiveMode プロパティ

        private bool _usePassiveMode;
        /// <summary>
        /// Gets or sets whether enabled PassiveMode.
        /// </summary>
        public bool UsePassiveMode
        {
            get { return _usePassiveMode; }
            set { _usePassiveMode = value; }
        }

        #endregion

        #region Port プロパティ

        /// <summary>
        /// Defaults to 80, the number behind Protocols.Http. Setting Protocol does not change Port,
        /// so both must be set for HTTPS or FTP.
        /// </summary>
        private int _port = (int)Protocols.Http;
        /// <summary>
        /// Gets or sets port number.
        /// </summary>
        public int Port
        {
            get { return _port; }
            set { _port = value; }
        }

        #endregion

        /// <summary>
        /// Each value is the protocol's usual port number, which lets Port take its default by a
        /// cast.
        /// </summary>
        public enum Protocols
        {
            Http = 80,
            Https = 443,
            Ftp = 21
        }

        #region Protocol プロパティ

        private Protocols _protocol = Protocols.Http;
        /// <summary>
        /// Gets or sets Protocol.
        /// </summary>
        /// <value>
        /// Protocol.
        /// </value>
        public Protocols Protocol
        {
            get { return _protocol; }
            set { _protocol = value; }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// HostInfo Constructor.
        /// </summary>
        public HostInfo()
        {

        }

        /// <summary>
        /// HostInfo Constructor.
        /// </summary>
        /// <param name="hostName">HostName</param>
        /// <param name="baseAddress">BaseAddress</param>
        /// <param name="loginName">LoginName</param>
        /// <param name="password">Password</param>
        public HostInfo(string hostName, string baseAddress, string loginName, string password)
        {
            // Nothing is checked here and nulls are kept; the tests pass null for login and
            // password. Port, Protocol, SslEnabled and UsePassiveMode stay at their defaults.
            _hostName = hostName;
            _baseAddress = baseAddress;
            _loginName = loginName;
            _password = password;
        }

        #endregion
    }
}
