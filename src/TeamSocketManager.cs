/*
 * Gives static access to the team server's NetSocket, an instance separate from the room
 * connection's, so both can be open at once.
 */
using System;
using usercmd;

/// <summary>The team server's connection: TeamCmd frames (see NetSocket).</summary>
public class TeamSocketManager
{
	private static NetSocket _socket = new NetSocket();

	public static void Connect(string address)
	{
		_socket.Connect(address);
	}

	public static void Close(bool dispatch = true)
	{
		_socket.Close(dispatch);
	}

	public static void Send(TeamCmd cmd)
	{
		// For commands sent without a body.
		_socket.Send((int)cmd, null);
	}

	public static void Send<T>(TeamCmd cmd, T body)
	{
		_socket.Send((int)cmd, body);
	}

	public static void AddCmdListener(TeamCmd cmd, Action<object> listener)
	{
		// Listeners added without a type receive the raw ReceivePackage, not a decoded body.
		_socket.AddCmdListener((int)cmd, listener, null);
	}

	public static void AddCmdListener<T>(TeamCmd cmd, Action<object> listener)
	{
		_socket.AddCmdListener((int)cmd, listener, typeof(T));
	}

	public static void RemoveCmdListener(TeamCmd cmd, Action<object> listener)
	{
		_socket.RemoveCmdListener((int)cmd, listener);
	}

	public static void AddEventListener(string type, Action<BaseEvent> listener)
	{
		_socket.AddEventListener(type, listener);
	}
}
