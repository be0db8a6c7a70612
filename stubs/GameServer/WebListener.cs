// Stand-in for the game's web server: an HttpListener on 127.0.0.1.
// - POST /default.aspx with the form WebPacketManager sends (MainCmd, SubCmd, Datas: hex of the
//   17-byte session key and then the payload) is one command. The answer is always HTTP 200 and one
//   packet, [PacketHeader][payload] (PmNetworkManager.NetMsgOperator reads it), with the request's
//   main and sub command; a command that is not handled gets the header alone.
// - GET /PatchDown/{platform}/Resources.xml is the small file that the network check downloads.
// - GET /notice?type=text is the lobby's list of text notices (JSON, as HUD_LobbyUI_Left reads
//   it); GET /notice of another type is the image notice, blank (art is not to be had).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace GameServer
{
	public class WebListener
	{
		private const string COMMAND_PAGE = "/default.aspx";
		private const string PATCH_FOLDER = "/PatchDown/";
		private const string PATCH_FILE = "/Resources.xml";
		private const string NOTICE_PAGE = "/notice";

		private HttpListener m_kListener;
		private Thread m_kThread;
		private ServerState m_kState;
		private CommandTable m_kCommands;

		public Action<string> Log;

		public WebListener( ServerState kState, CommandTable kCommands )
		{
			m_kState = kState;
			m_kCommands = kCommands;
		}

		public int Port { get; private set; }

		// Listens on the port (0: a free one, Port tells which).
		public void Start( int nPort )
		{
			for( int nTry = 0; ; ++nTry )
			{
				int nTryPort = ( nPort != 0 ) ? nPort : _FreePort();
				HttpListener kListener = new HttpListener();
				kListener.Prefixes.Add( string.Format( "http://127.0.0.1:{0}/", nTryPort ) );
				try
				{
					kListener.Start();
				}
				catch( HttpListenerException )
				{
					kListener.Close();
					// A free port may be taken between the look and the start: look again.
					if( nPort != 0 || nTry >= 10 )
						throw;
					continue;
				}

				m_kListener = kListener;
				Port = nTryPort;
				break;
			}

			m_kThread = new Thread( _Loop );
			m_kThread.IsBackground = true;
			m_kThread.Name = "GameServer web " + Port;
			m_kThread.Start();
		}

		public void Stop()
		{
			if( m_kListener == null )
				return;

			m_kListener.Stop();
			m_kListener.Close();
			m_kThread.Join();
			m_kListener = null;
		}

		private void _Loop()
		{
			HttpListener kListener = m_kListener;
			while( kListener.IsListening )
			{
				HttpListenerContext kContext;
				try
				{
					kContext = kListener.GetContext();
				}
				catch( HttpListenerException )
				{
					break;
				}
				catch( ObjectDisposedException )
				{
					break;
				}
				catch( InvalidOperationException )
				{
					break;
				}

				ThreadPool.QueueUserWorkItem( _ => _Handle( kContext ) );
			}
		}

		private void _Handle( HttpListenerContext kContext )
		{
			HttpListenerResponse kResponse = kContext.Response;
			try
			{
				string strPath = kContext.Request.Url.AbsolutePath;
				if( string.Equals( strPath, COMMAND_PAGE, StringComparison.OrdinalIgnoreCase ) && kContext.Request.HttpMethod == "POST" )
				{
					_Write( kResponse, 200, "application/octet-stream", _HandleCommand( kContext.Request ) );
				}
				else if( kContext.Request.HttpMethod == "GET" && _IsPatchFile( strPath ) )
				{
					string strPlatform = strPath.Substring( PATCH_FOLDER.Length, strPath.Length - PATCH_FOLDER.Length - PATCH_FILE.Length );
					string strXml = string.Format( "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<Resources platform=\"{0}\" version=\"{1}\" />\n",
						System.Security.SecurityElement.Escape( strPlatform ), m_kState.Settings.AcceptedClientVersion );
					_Write( kResponse, 200, "text/xml", Encoding.UTF8.GetBytes( strXml ) );
				}
				else if( kContext.Request.HttpMethod == "GET" && string.Equals( strPath, NOTICE_PAGE, StringComparison.OrdinalIgnoreCase ) )
				{
					if( kContext.Request.QueryString["type"] == "text" )
						_Write( kResponse, 200, "application/json", Encoding.UTF8.GetBytes( LitJson.JsonMapper.ToJson( m_kState.TextNotices ) ) );
					else
						_Write( kResponse, 200, "image/png", new byte[0] );
				}
				else
				{
					_Write( kResponse, 404, "text/plain", Encoding.UTF8.GetBytes( "not found" ) );
				}
			}
			catch( Exception e )
			{
				_Log( "[web] failed: " + e );
				try
				{
					_Write( kResponse, 500, "text/plain", Encoding.UTF8.GetBytes( "error" ) );
				}
				catch( Exception )
				{
				}
			}
			finally
			{
				try
				{
					kResponse.Close();
				}
				catch( Exception )
				{
				}
			}
		}

		// One command: its reply packet.
		private byte[] _HandleCommand( HttpListenerRequest kHttpRequest )
		{
			string strBody;
			using( StreamReader kReader = new StreamReader( kHttpRequest.InputStream, Encoding.UTF8 ) )
			{
				strBody = kReader.ReadToEnd();
			}
			Dictionary<string, string> dicForm = _ParseForm( strBody );

			GameRequest kRequest = new GameRequest();
			kRequest.MainCommand = _ParseByte( dicForm, "MainCmd" );
			kRequest.SubCommand = _ParseByte( dicForm, "SubCmd" );

			byte[] bytDatas = _ParseHex( dicForm, "Datas" );
			if( bytDatas.Length >= Session.KEY_SIZE )
			{
				Buffer.BlockCopy( bytDatas, 0, kRequest.SessionKey, 0, Session.KEY_SIZE );
				kRequest.Payload = new byte[bytDatas.Length - Session.KEY_SIZE];
				Buffer.BlockCopy( bytDatas, Session.KEY_SIZE, kRequest.Payload, 0, kRequest.Payload.Length );
			}

			lock( m_kState.SyncRoot )
			{
				kRequest.Session = m_kState.FindSession( kRequest.SessionKey );
				return m_kCommands.Dispatch( kRequest, "web" );
			}
		}

		private static bool _IsPatchFile( string strPath )
		{
			if( false == strPath.StartsWith( PATCH_FOLDER, StringComparison.OrdinalIgnoreCase ) || false == strPath.EndsWith( PATCH_FILE, StringComparison.OrdinalIgnoreCase ) )
				return false;

			int nPlatformLength = strPath.Length - PATCH_FOLDER.Length - PATCH_FILE.Length;
			return nPlatformLength > 0 && strPath.IndexOf( '/', PATCH_FOLDER.Length, nPlatformLength ) < 0;
		}

		private static Dictionary<string, string> _ParseForm( string strBody )
		{
			Dictionary<string, string> dicForm = new Dictionary<string, string>();
			foreach( string strPair in strBody.Split( '&', StringSplitOptions.RemoveEmptyEntries ) )
			{
				int nEqual = strPair.IndexOf( '=' );
				string strName = nEqual >= 0 ? strPair.Substring( 0, nEqual ) : strPair;
				string strValue = nEqual >= 0 ? strPair.Substring( nEqual + 1 ) : string.Empty;
				dicForm[WebUtility.UrlDecode( strName )] = WebUtility.UrlDecode( strValue );
			}
			return dicForm;
		}

		private static byte _ParseByte( Dictionary<string, string> dicForm, string strName )
		{
			string strValue;
			int nValue;
			if( dicForm.TryGetValue( strName, out strValue ) && int.TryParse( strValue, out nValue ) && nValue >= 0 && nValue <= byte.MaxValue )
				return (byte)nValue;
			return 0;
		}

		private static byte[] _ParseHex( Dictionary<string, string> dicForm, string strName )
		{
			string strValue;
			if( false == dicForm.TryGetValue( strName, out strValue ) )
				return new byte[0];

			try
			{
				return Convert.FromHexString( strValue.Trim() );
			}
			catch( FormatException )
			{
				return new byte[0];
			}
		}

		private static void _Write( HttpListenerResponse kResponse, int nStatus, string strContentType, byte[] bytBody )
		{
			kResponse.StatusCode = nStatus;
			kResponse.ContentType = strContentType;
			kResponse.ContentLength64 = bytBody.Length;
			kResponse.OutputStream.Write( bytBody, 0, bytBody.Length );
		}

		// A port that nothing listens on now.
		private static int _FreePort()
		{
			TcpListener kProbe = new TcpListener( IPAddress.Loopback, 0 );
			kProbe.Start();
			int nPort = ( (IPEndPoint)kProbe.LocalEndpoint ).Port;
			kProbe.Stop();
			return nPort;
		}

		private void _Log( string strLine )
		{
			if( Log != null )
				Log( strLine );
		}
	}
}
