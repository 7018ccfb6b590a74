/*
 * Keeps a TCP chat-server connection for the current user, sends it login, room-join and chat
 * packets, and turns incoming chat packets into queued MessageData objects. Each packet is a JSON
 * array whose first element is a numeric code, framed with a two-byte length prefix by
 * composeMessage and unframed in onReceiveServerMessage. Connecting runs as a chain of async
 * callbacks: connect, start the receive loop, then server READY, login, LOGIN_SUCCESS, join
 * global, JOIN_GLOBAL, and join club if the user has one. Shared flags (isConnecting,
 * serverConnected, globalConnected, clubConnected) record progress through this chain, and
 * onDisconnected resets them all.
 */
using UnityEngine;
using System;
using System.Text;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Security.Cryptography;

public class ChatServer
{
	/// <summary>
	/// Receives each chat message right after onGetMessage adds it to the queue.
	/// </summary>
	public delegate void OnGetMessage(MessageData MessageData);

	public const string MESSAGE_TYPE_INFO = "info";
	public const string MESSAGE_TYPE_GLOBAL = "global";
	public const string MESSAGE_TYPE_CLUB = "club";
	public const string MESSAGE_TYPE_CMD_G_DC = "!g_disconnect";
	public const string MESSAGE_TYPE_CMD_DC = "!disconnect";
	public const string MESSAGE_TYPE_SYS_DUALLOGIN = "~duallogin";

	/// <summary>
	/// Per-connection receive state: buffer holds the bytes of one read, while received keeps bytes
	/// not yet cut into a full frame across reads.
	/// </summary>
	private class StateObject
	{
		public Socket workSocket = null;
		public const int BufferSize = 1024;
		public byte[] buffer = new byte[BufferSize];
		public List<byte> received = new List<byte>();
	}

	/// <summary>
	/// One chat message: type comes from element 1 of the incoming packet and data holds elements 2
	/// onward.
	/// </summary>
	public class MessageData
	{
		public bool read = false;
		public string type;
		public JArray data;

		public MessageData ()
		{

		}
	}

	/// <summary>
	/// Codes placed as element 0 of packets this client sends.
	/// </summary>
	private const int MSG_LOGOUT = 0;
	private const int MSG_LOGIN = 1;
	private const int MSG_JOIN = 2;
	private const int MSG_QUIT = 3;
	private const int MSG_HEALTH = 4;
	private const int MSG_MESSAGE = 5;
	private const int MSG_EVENT = 6;
	private const int MSG_ERROR = 7;
	private const int MSG_CUSTOM = 8;

	/// <summary>
	/// Codes found as element 0 of packets from the server; onGetData acts on OK, ERR, CHAT, READY,
	/// JOIN_GLOBAL, JOIN_CLUB, LEAVE_CLUB and LOGIN_SUCCESS and logs any other code.
	/// </summary>
	private const int MSG_TYPE_OK = 0;
	private const int MSG_TYPE_ERR = 1;
	private const int MSG_TYPE_INFO = 2;
	private const int MSG_TYPE_CHAT = 3;
	private const int MSG_TYPE_LOGIN = 4;
	private const int MSG_TYPE_LOGOUT = 5;
	private const int MSG_TYPE_DC = 6;
	private const int MSG_TYPE_EVENT = 7;
	private const int MSG_TYPE_CUSTOM = 8;
	private const int MSG_TYPE_READY = 9;
	private const int MSG_TYPE_JOIN_GLOBAL = 10;
	private const int MSG_TYPE_JOIN_CLUB = 11;
	private const int MSG_TYPE_JOIN_OTHERS = 12;
	private const int MSG_TYPE_LEAVE_CLUB = 13;
	private const int MSG_TYPE_LOGIN_SUCCESS = 14;

	private const string NOTIF_TYPE_JOIN_ROOM = "notif_join";
	private const string NOTIF_TYPE_LEAVE_ROOM = "notif_leave";

	private const int INFO_TYPE_SELF_CHAT = 900;
	private const int INFO_TYPE_PLAYER_OFFLINE = 901;
	private const int INFO_TYPE_WHISP_OK = 902;

	private const string CUSTOM_TYPE_GET_CLUB_MEMBER = "custom_online_member";

	/// <summary>
	/// Upper bound on messageQueue; onGetMessage drops the oldest entries beyond it.
	/// </summary>
	private const int MAX_MESSAGE = 50;

	private const string ROOM_TYPE_GLOBAL = "global";
	private const string ROOM_TYPE_CLUB = "club";

	private const string ROOM_NAME_GLOBAL = "global";

	private Socket mSocket;
	private IPEndPoint mEndPoint;
	/// <summary>
	/// One args object per operation kind, reused for every connect, send or receive; its Completed
	/// handler is wired once in the constructor.
	/// </summary>
	private SocketAsyncEventArgs mSockConnectArgs;
	private SocketAsyncEventArgs mSockSendArgs;
	private SocketAsyncEventArgs mSockReceiveArgs;
	private OnGetMessage onMessage;
	private List<MessageData> messageQueue;

	private string mUserName;
	private string mGeneration;
	private string mClubID;

	private bool isConnecting;
	private bool serverConnected;
	private bool globalConnected;
	private bool clubConnected;

	/// <summary>
	/// Static, so once a failed IPv6 attempt sets it, every later connect by any ChatServer uses
	/// IPv4.
	/// </summary>
	private static bool ForcingIpv4 = false;

	/// <summary>
	/// Connection starts right away through reconnect, so the user data in UserSelf must be ready
	/// before construction.
	/// </summary>
	public ChatServer(OnGetMessage callback)
	{
		messageQueue = new List<MessageData> ();

		onMessage = callback;

		mSockConnectArgs = new SocketAsyncEventArgs ();
		mSockConnectArgs.Completed += new EventHandler<SocketAsyncEventArgs> (this.onServerConnected);

		mSockSendArgs = new SocketAsyncEventArgs ();
		mSockSendArgs.Completed += new EventHandler<SocketAsyncEventArgs> (this.onSendServerMessage);

		mSockReceiveArgs = new SocketAsyncEventArgs ();
		mSockReceiveArgs.Completed += new EventHandler<SocketAsyncEventArgs> (this.onReceiveServerMessage);

		reconnect ();
	}

	/// <summary>
	/// Blanks the stored identity before disconnecting; reconnect reloads it from UserSelf.
	/// </summary>
	public void destroy()
	{
		mUserName = string.Empty;
		mGeneration = string.Empty;
		mClubID = string.Empty;

		serverDisconnect ();
	}

	/// <summary>
	/// Reads name, generation and club ID fresh each time, so a changed club is picked up on the
	/// next connect.
	/// </summary>
	public void reconnect()
	{
		UserSelf userSelf = UserSelf.GetInstance ();

		mUserName = userSelf.getFullName();
		mGeneration = userSelf.generation.ToString();
		mClubID = userSelf.clubDetails.clubID;

		serverConnect ();
	}

	public bool isProcessing()
	{
		return isConnecting;
	}

	/// <summary>
	/// Also calls isServerConnected, which tears the connection down if the socket dropped after
	/// login.
	/// </summary>
	public bool isConnected()
	{
		return serverConnected && isServerConnected ();
	}

	public bool isGlobalConnected()
	{
		return globalConnected;
	}

	public bool isClubConnected()
	{
		return clubConnected;
	}

	/// <summary>
	/// Packet is [MSG_MESSAGE, room type, room name, text]; sending is skipped silently when the
	/// socket is not connected.
	/// </summary>
	public void chatGlobal (string msg)
	{
		JArray jPacket = new JArray ();
		jPacket.Add (MSG_MESSAGE);
		jPacket.Add (ROOM_TYPE_GLOBAL);
		jPacket.Add (ROOM_NAME_GLOBAL);
		jPacket.Add (msg);

		byte[] sendData = composeMessage (jPacket.ToString ());
		sendServerMessage (sendData);
	}

	public void chatClub (string msg)
	{
		JArray jPacket = new JArray ();
		jPacket.Add (MSG_MESSAGE);
		jPacket.Add (ROOM_TYPE_CLUB);
		jPacket.Add (mClubID);
		jPacket.Add (msg);

		byte[] sendData = composeMessage (jPacket.ToString ());
		sendServerMessage (sendData);
	}

	public List<MessageData> getMessageQueue()
	{
		return messageQueue;
	}

	/// <summary>
	/// Returns early while a connect is in progress or a connection already exists, so repeated
	/// calls do not open a second socket.
	/// </summary>
	private void serverConnect()
	{
		if (isConnecting || isServerConnected () || serverConnected)
		{
			return;
		}

		isConnecting = true;
		try
		{
			if (!ForcingIpv4)
			{
				if (UtilUrlGetter.UseTargetIPv6)
					mSocket = new Socket(AddressFamily.InterNetworkV6, SocketType.Stream, ProtocolType.Tcp);
				else
					mSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
			}
			else
			{
				mSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
			}
			IPAddress iPAddress = IPAddress.Parse (UtilUrlGetter.GetChatIP(ForcingIpv4));
			UnityEngine.Debug.Log ("Connecting chat to : " + iPAddress.ToString ());
			mEndPoint = new IPEndPoint (iPAddress, 9350);
			mSockConnectArgs.RemoteEndPoint = mEndPoint;
			mSockConnectArgs.UserToken = mSocket;
			// ConnectAsync returns false when it finished synchronously, in which case Completed
			// is not raised and the handler must be called directly; the same pattern is used for
			// receive and send.
			if (!mSocket.ConnectAsync (mSockConnectArgs)) onServerConnected (mSocket, mSockConnectArgs);
		}
		catch(Exception e)
		{
			if (UtilUrlGetter.UseTargetIPv6 && !ForcingIpv4)
			{
				Debug.LogError("IPv6 Connect Failed " + e);
				// Switches to IPv4 for this and all later attempts before calling serverConnect
				// again.
				ForcingIpv4 = true;
				serverConnect();
				return;
			}
			onSystemError (e);
		}
	}

	/// <summary>
	/// Only a connected socket is shut down and released; onDisconnected runs in every path,
	/// including after an exception.
	/// </summary>
	private void serverDisconnect()
	{
		try
		{
			if (mSocket != null && mSocket.Connected)
			{
				mSocket.Shutdown (SocketShutdown.Both);
				mSocket.Close ();
				mSocket = null;
			}
			onDisconnected ();
		}
		catch(Exception e)
		{
			Debug.LogError (e);
			onDisconnected ();
		}
	}

	/// <summary>
	/// When the socket is gone but the login flag is still set, it calls destroy, which clears
	/// identity and all state flags as a side effect of this check.
	/// </summary>
	private bool isServerConnected()
	{
		bool connected = mSocket != null && mSocket.Connected;
		if (!connected && serverConnected)
		{
			destroy ();
		}
		return connected;
	}

	//================//
	// CONNECT MANAGE //
	//================//

	private void onServerConnected(object s, SocketAsyncEventArgs e)
	{
		// On success only the receive loop starts; the session counts as connected after the
		// server sends READY.
		if (e.SocketError == SocketError.Success)
		{
			UnityEngine.Debug.Log ("Chat Connected to " + e.RemoteEndPoint.ToString ());
			receiveServerMessage ();
		}
		else
		{
			// A failed IPv6 connect clears isConnecting first so the serverConnect guard lets the
			// IPv4 retry through.
			if (UtilUrlGetter.UseTargetIPv6 && !ForcingIpv4)
			{
				Debug.LogError("IPv6 Connect Failed " + e.SocketError);
				ForcingIpv4 = true;
				isConnecting = false;
				serverConnect();
				return;
			}
			Debug.LogError("Error " + e.SocketError);
			serverDisconnect ();
		}
	}

	/// <summary>
	/// A new StateObject per connection means leftover partial frames from an earlier socket are
	/// not carried over.
	/// </summary>
	private void receiveServerMessage()
	{
		if(isServerConnected())
		{
			StateObject state = new StateObject();
			state.workSocket = mSocket;
			mSockReceiveArgs.UserToken = state;
			mSockReceiveArgs.SetBuffer(state.buffer, 0, StateObject.BufferSize);
			if (!mSocket.ReceiveAsync (mSockReceiveArgs)) onReceiveServerMessage (mSocket, mSockReceiveArgs);
		}
	}

	private void onReceiveServerMessage(object s, SocketAsyncEventArgs e)
	{
		if (e.SocketError == SocketError.Success && e.BytesTransferred > 0)
		{
			StateObject state = (StateObject)e.UserToken;
			// A frame is two length bytes (length % 255, length / 255) and that many bytes of UTF-8.
			// Frames are cut from the bytes kept across reads, so several frames in one read and
			// one frame split over reads both come out whole.
			state.received.AddRange(new ArraySegment<byte>(state.buffer, 0, e.BytesTransferred));
			// Example: bytes 90 and 2 give length 90 + 2 * 255 = 600, so the loop waits until 602
			// bytes are held before decoding.
			while(state.received.Count >= 2)
			{
				int length = state.received[0] + state.received[1] * 255;
				if(state.received.Count < 2 + length) break;
				onGetData(Encoding.UTF8.GetString(state.received.GetRange(2, length).ToArray()));
				state.received.RemoveRange(0, 2 + length);
			}

			if(isServerConnected())
			{
				// Re-arms the same args object for the next read; the loop ends when the socket
				// drops, a read returns zero bytes or an error occurs.
				if (!mSocket.ReceiveAsync (mSockReceiveArgs)) onReceiveServerMessage (mSocket, mSockReceiveArgs);
			}
		}
		else
		{
			Debug.LogError (e.SocketError);
			serverDisconnect ();
		}
	}

	/// <summary>
	/// Returns the SHA-1 of the UTF-8 text as 40 lowercase hex characters.
	/// </summary>
	private string getSHA1Message (string msg)
	{
		HashAlgorithm hash = SHA1.Create ();
		byte[] signBuffer = hash.ComputeHash (Encoding.UTF8.GetBytes (msg));

		string signature = string.Empty;
		for (int iLoop = 0; iLoop < signBuffer.Length; iLoop++)
		{
			signature += signBuffer [iLoop].ToString ("X2"); 
		}
		return signature.ToLower();
	}

	//=============//
	// SEND / GET  //
	//=============//
	private void sendServerMessage(byte[] sendData)
	{
		// Sends nothing if the socket is down, and the caller gets no sign of it.
		if(isServerConnected())
		{
			mSockSendArgs.UserToken = mSocket;
			mSockSendArgs.SetBuffer(sendData, 0, sendData.Length);
			if (!mSocket.SendAsync(mSockSendArgs)) onSendServerMessage (mSocket, mSockSendArgs);
		}
	}

	private void onSendServerMessage(object s, SocketAsyncEventArgs e)
	{
		if (e.SocketError == SocketError.Success)
		{
			UnityEngine.Debug.Log ("Chat Message Send, Length: " + e.BytesTransferred);
		}
		else
		{
			Debug.LogError (e.SocketError);
			serverDisconnect ();
		}
	}

	/// <summary>
	/// Expects a JSON array with a numeric code at index 0; for ERR the error text is at index 1.
	/// </summary>
	private void onGetData(string msg)
	{
		JArray jPacket = JsonConvert.DeserializeObject<JArray> (msg);

		int type = (int)jPacket [0];
		switch (type)
		{
		case MSG_TYPE_OK:
			UnityEngine.Debug.Log ("Chat Respond OK");
			break;

		case MSG_TYPE_ERR:
			string errMessage = (string)jPacket [1];
			UnityEngine.Debug.LogError ("Chat Respond Error: " + errMessage);
			break;

		case MSG_TYPE_CHAT:
			UnityEngine.Debug.Log ("Chat Get Message: "+jPacket);
			onGetMessage (jPacket);
			break;

		case MSG_TYPE_READY:
			onConnected ();
			break;

		case MSG_TYPE_JOIN_GLOBAL:
			onJoinGlobal ();
			break;

		case MSG_TYPE_JOIN_CLUB:
			onJoinClub ();
			break;

		case MSG_TYPE_LEAVE_CLUB:
			onLeaveClub ();
			break;

		case MSG_TYPE_LOGIN_SUCCESS:
			onLogin ();
			break;

		default:
			UnityEngine.Debug.Log ("Chat Get Other:\n"+msg);
			break;
		}
	}

	/// <summary>
	/// Example: a 600-byte payload gets prefix bytes 600 % 255 = 90 and 600 / 255 = 2, the pair
	/// onReceiveServerMessage reads back.
	/// </summary>
	private byte[] composeMessage(string msg)
	{
		UnityEngine.Debug.Log ("Chat Compose: " + msg);
		byte[] sendData = Encoding.UTF8.GetBytes (msg);
		int length = sendData.Length;
		byte[] newData = new byte[2 + length];
		// Prefix byte 1 is cast to a byte, so it only holds the length exactly while length / 255
		// stays below 256.
		newData [0] = (byte)(length % 255);
		newData [1] = (byte)(length / 255);
		Buffer.BlockCopy (sendData, 0, newData, 2, length);
		return newData;
	}

	/// <summary>
	/// Packet is [MSG_LOGIN, name, generation, club ID, signature, client string].
	/// </summary>
	private void login (string playerName, string generation, string clubID)
	{
		UnityEngine.Debug.Log ("Chat Login");
		// The signature is computed over name, generation and club ID joined directly, followed by
		// a fixed suffix.
		string sign = playerName + generation + clubID;
		string signature = getSHA1Message (sign + "fsm");

		JArray jPacket = new JArray ();
		jPacket.Add (MSG_LOGIN);
		jPacket.Add (playerName);
		jPacket.Add (generation);
		jPacket.Add (clubID);
		jPacket.Add (signature);
		jPacket.Add ("0.3.0");

		byte[] sendData = composeMessage (jPacket.ToString ());
		sendServerMessage (sendData);
	}

	/// <summary>
	/// Packet is [MSG_JOIN, room type, room name]; the server's JOIN_GLOBAL or JOIN_CLUB reply
	/// drives the next step.
	/// </summary>
	private void join (string roomType, string roomName)
	{
		UnityEngine.Debug.Log ("Chat Join Room, Type : " + roomType + " , Name : " + roomName);
		JArray jPacket = new JArray ();
		jPacket.Add (MSG_JOIN);
		jPacket.Add (roomType);
		jPacket.Add (roomName);

		byte[] sendData = composeMessage (jPacket.ToString ());
		sendServerMessage (sendData);
	}

	/// <summary>
	/// Packet is [MSG_QUIT, room name].
	/// </summary>
	private void leave (string roomName)
	{
		UnityEngine.Debug.Log ("Chat Leave Room : " + roomName);
		JArray jPacket = new JArray ();
		jPacket.Add (MSG_QUIT);
		jPacket.Add (roomName);

		byte[] sendData = composeMessage (jPacket.ToString ());
		sendServerMessage (sendData);
	}
	//============//
	//   EVENT    //
	//============//
	private void onConnected()
	{
		// READY from the server ends the connecting phase; users without a club send "-" as the
		// club ID.
		serverConnected = true;
		isConnecting = false;
		if (string.IsNullOrEmpty (mClubID))
		{
			login (mUserName, mGeneration, "-");
		}
		else 
		{
			login (mUserName, mGeneration, mClubID);
		}
	}

	/// <summary>
	/// Global is always joined first; the club join waits for the global confirmation in
	/// onJoinGlobal.
	/// </summary>
	private void onLogin()
	{
		UnityEngine.Debug.Log ("Chat Login Completed");
		join ("global", "global");
	}

	private void onJoinGlobal()
	{
		UnityEngine.Debug.Log ("Chat Join Global Completed");
		globalConnected = true;
		// The club room is joined only after global succeeds and only when a club ID exists.
		if (!string.IsNullOrEmpty (mClubID))
		{
			join ("club", mClubID);
		}
	}

	private void onJoinClub()
	{
		UnityEngine.Debug.Log ("Chat Join Club Completed");
		clubConnected = true;
	}

	private void onLeaveClub()
	{
		UnityEngine.Debug.Log ("Chat Leave Club Completed");
		clubConnected = false;
	}

	/// <summary>
	/// Example: [3, "global", "Ann", "hi"] becomes type "global" with data ["Ann", "hi"].
	/// </summary>
	private void onGetMessage(JArray data)
	{
		JArray jData = new JArray ();
		for (int iLoop = 2; iLoop < data.Count; iLoop++)
		{
			jData.Add (data [iLoop]);
		}
		MessageData Message = new MessageData ();
		Message.read = false;
		Message.type = (string)data [1];
		Message.data = jData;
		messageQueue.Add (Message);
		// Example: with MAX_MESSAGE 50, a 51st message removes the single oldest entry.
		if (messageQueue.Count > MAX_MESSAGE)
		{
			messageQueue.RemoveRange (0, messageQueue.Count - MAX_MESSAGE);
		}
		// Runs on the thread that completed the receive, which may be a socket worker thread
		// rather than the caller's.
		onMessage (Message);
	}

	//================//
	//  FAILED STATE  //
	//================//


	private void onDisconnected()
	{
		// Clears every state flag and the message queue, so a later reconnect restarts the full
		// login and join sequence.
		isConnecting = false;
		serverConnected = false;

		globalConnected = false;
		clubConnected = false;
		messageQueue.Clear();
	}

	/// <summary>
	/// Any exception raised while setting up a connection ends in a full disconnect and state
	/// reset.
	/// </summary>
	private void onSystemError(Exception e)
	{
		Debug.LogError(e);
		serverDisconnect ();
	}
}
