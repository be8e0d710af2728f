/*
 * ServerRemoting.cs
 * 代替品 (stand-in): NextScreenサーバーはサイネージ端末を操作するホストプログラムで、ここでは作り直しません。
 * このプログラムはサーバーのリモートオブジェクト ServerRemoting だけを "NextScreen" として公開し、
 * "hello" には代替サーバーであることを、その他の行にはその行を返します。
 * 使い方: NextScreenServer.exe [ポート番号]  (既定は 11929)
 */
namespace Ralvanex.NextScreen
{
	using System;
	using System.Runtime.Remoting;
	using System.Runtime.Remoting.Channels;
	using System.Runtime.Remoting.Channels.Tcp;
	using System.Threading;

	/// <summary>
	/// NextScreenサーバーのリモートオブジェクト。クライアントの行を受け取り、返事を一度だけ渡します。
	/// </summary>
	public class ServerRemoting : MarshalByRefObject
	{
		private const string Empty = "!EMPTY!";
		private string serverMessage = Empty;

		public void SetClientMessage(string message)
		{
			lock (this)
			{
				serverMessage = (message == "hello") ? "NextScreen stand-in server" : message;
			}
		}

		public string GetServerMessage()
		{
			lock (this)
			{
				string message = serverMessage;
				serverMessage = Empty;
				return message;
			}
		}

		public override object InitializeLifetimeService()
		{
			return null;
		}

		static void Main(string[] args)
		{
			int port = (args.Length > 0) ? int.Parse(args[0]) : 11929;
			ChannelServices.RegisterChannel(new TcpChannel(port), false);
			RemotingConfiguration.RegisterWellKnownServiceType(typeof(ServerRemoting), "NextScreen", WellKnownObjectMode.Singleton);
			Console.WriteLine("NextScreen stand-in server: tcp://localhost:" + port + "/NextScreen");
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
