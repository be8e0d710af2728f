/*
 * Console client that reaches a server object over .NET Remoting TCP at a host and port (default
 * localhost, 11929), then relays typed lines to it and prints each reply. The server answers with
 * the "!EMPTY!" sentinel while it has no message, so every exchange sends first and then polls
 * until real text arrives.
 */
namespace Ralvanex.NextScreen.ClientConsole{
	using System;
	using System.Threading;
	using System.Reflection;
	using System.Runtime.Remoting;
	using System.Runtime.Remoting.Channels;
	using System.Runtime.Remoting.Channels.Tcp;

	class NextScreenClientConsoleClass
	{
		[STAThread]
		static void Main(string[] args)
		{
			string HostName = "localhost";	
			string TcpPort = "11929";
			
			#region check parameters
			// "/?" prints usage and exits; otherwise the first argument is the host name and the
			// optional second is the port.
			if(args.Length > 0)
			{
				if(args[0] == "/?")
				{
					Console.WriteLine("NextScreenのサーバーへ接続します\r\n");
					Console.WriteLine("NSCON [ホスト名 [ポート番号]]\r\n");
					return;
				}
				else
				{
					HostName = args[0];
					if(args.Length > 1)
					{
						TcpPort = args[1];
					}
				}

			}
			#endregion
			
			#region Welcome Message
			Assembly assem = Assembly.GetExecutingAssembly() ;
			Version ver = assem.GetName().Version ;
			
			Console.WriteLine("\r\nNextScreen Network Connection Console. Ver." + ver);
			Console.WriteLine(" Copyright 2004-2008, Ralvanex Corporation\r\n") ;
			#endregion
			
			#region Register Remoting
			// Created without a port, this channel only makes outgoing calls, which the proxy
			// needs.
			TcpChannel tcpChannel = new TcpChannel() ;
			ChannelServices.RegisterChannel(tcpChannel) ;
			#endregion
			
			ServerRemoting server ;
			string serverMessage = "";
			
			#region get Server Object
			try
			{
				// GetObject only builds a proxy without contacting the server, so an unreachable
				// server fails on the first call, inside the next try.
				server = (ServerRemoting) Activator.GetObject(typeof (ServerRemoting),
					"tcp://"+HostName+":"+TcpPort+"/NextScreen") ;
			}
			catch
			{
				Console.WriteLine("サーバーを格納できませんでした") ;
				return ;
			}
			#endregion

			try
			{
				Console.WriteLine("Type <exit> to exit.\r\n");
				
				bool connected = false;
				
				// Handshake polls at most 60 times, 500 ms apart (about 30 seconds), resending
				// "hello" after each empty answer.
				for(int i=0; i < 60; i++)
				{
					serverMessage = server.GetServerMessage();
					if(serverMessage == "!EMPTY!")
					{
						server.SetClientMessage("hello");
						Thread.Sleep(500);
					}
					else
					{
						connected = true;
						break;
					}
				}

				if(!connected)
				{
					Console.WriteLine("Server Response Time Out!");
					return;
				}
				Console.WriteLine(">" + serverMessage);
			}
			catch
			{
				Console.WriteLine("Error(1). Cannot connect to NextScreen.") ;
				return ;				
			}
            

			string clientMessage = "";

			// The check runs after sending, so "exit" still reaches the server; a null line (end
			// of input) stops without sending.
			while (clientMessage != "exit")
			{
				try
				{
					clientMessage = Console.ReadLine();
					if(clientMessage == null)
					{
						break;
					}
					server.SetClientMessage(clientMessage);
					serverMessage = server.GetServerMessage();

					// Waits with no limit, polling every 50 ms until a non-sentinel reply arrives.
					while(serverMessage == "!EMPTY!")
					{
						serverMessage = server.GetServerMessage();
						Thread.Sleep(50);
					}

					Console.WriteLine(">" + serverMessage);
				}
				catch
				{
					Console.WriteLine("Error(2). Cannot connect to NextScreen.") ;
					break ;
				}
			}		
		}

	}
}
