/*
 * Carries framed commands over TCP between a background reader thread and the Unity main thread.
 * Connect splits the address and connects asynchronously; once connected, a reader thread cuts the
 * byte stream into frames and queues each parsed package, along with connection event names, in
 * one concurrent queue. Pump, registered when each NetSocket is built, drains that queue on the
 * main thread, sending strings to the event dispatcher and packages to the listeners for their
 * command id. SocketManager and TeamSocketManager each hold one static NetSocket.
 */
using UnityEngine;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;
using ProtoBuf;
using Protocol.Bussiness;
using usercmd;

/// <summary>
/// One TCP connection to a game server (team or room). Frames are CmdUtil packages; a background
/// thread reads them, and a pump that MainEntry runs every frame hands them and the
/// "Connect"/"ConnectFaild"/"Close" events to the listeners on the main thread.
/// </summary>
public class NetSocket
{
	private class CmdListener
	{
		public Action<object> listener;
		public Type type;	// null: the listener gets the ReceivePackage
	}

	private EventDispatcher _dispatcher = new EventDispatcher();
	/// <summary>
	/// Keyed by command id; the reader thread never touches this, only the queue.
	/// </summary>
	private Dictionary<int, List<CmdListener>> _cmdListeners = new Dictionary<int, List<CmdListener>>();
	/// <summary>
	/// This queue is the one hand-off point between the reader thread and the main thread.
	/// </summary>
	private ConcurrentQueue<object> _inbox = new ConcurrentQueue<object>();	// event names and packages
	private TcpClient _client;
	private NetworkStream _stream;

	public NetSocket()
	{
		MainEntry.AddUpdate(Pump);
	}

	public void Connect(string address)
	{
		// Drops any earlier connection without raising Close, and clears what it queued, so
		// nothing from the old connection reaches listeners afterwards.
		Close(false);
		_inbox.Clear();
		// The port follows the last colon: "host:9000" gives host "host" and port 9000; an address
		// with no colon makes Substring throw.
		int colon = address.LastIndexOf(':');
		string host = address.Substring(0, colon);
		int port = int.Parse(address.Substring(colon + 1));
		TcpClient client = new TcpClient();
		_client = client;
		client.ConnectAsync(host, port).ContinueWith(t =>
		{
			// A later Connect or Close has replaced _client, so this late connection is closed and
			// reports nothing.
			if (client != _client)
			{
				client.Close();
				return;
			}
			if (t.IsFaulted)
			{
				// Queued rather than dispatched, because this continuation runs off the main
				// thread.
				_inbox.Enqueue("ConnectFaild");
				return;
			}
			Thread reader = new Thread(() => ReadLoop(client));
			reader.IsBackground = true;
			reader.Start();
		});
	}

	private void ReadLoop(TcpClient client)
	{
		byte[] buffer = new byte[65536];
		int count = 0;
		try
		{
			NetworkStream stream = client.GetStream();
			_stream = stream;
			_inbox.Enqueue("Connect");
			while (true)
			{
				// A full buffer holds an unfinished frame, so it doubles, e.g. 65536 to 131072
				// bytes, before reading more.
				if (count == buffer.Length)
				{
					Array.Resize(ref buffer, buffer.Length * 2);
				}
				int read = stream.Read(buffer, count, buffer.Length - count);
				// Zero bytes means the server closed the stream.
				if (read <= 0)
				{
					break;
				}
				count += read;
				int offset = 0;
				int size;
				// Takes frames one after another while FrameSize returns a positive size for the
				// bytes still unused.
				while ((size = CmdUtil.FrameSize(buffer, offset, count - offset)) > 0)
				{
					ByteArray frame = new ByteArray();
					frame.WriteBytes(buffer, offset, size);
					_inbox.Enqueue(CmdUtil.ParseCmd(frame));
					offset += size;
				}
				// Moves the unfinished tail to the front: with count 100 and offset 80, 20 bytes
				// move and count becomes 20.
				Buffer.BlockCopy(buffer, offset, buffer, 0, count - offset);
				count -= offset;
			}
		}
		catch (Exception)
		{
		}
		// Read errors and closed sockets both end here; only the current connection reports Close,
		// one replaced by Connect or Close ends silently.
		if (client == _client)
		{
			_stream = null;
			_inbox.Enqueue("Close");
		}
	}

	private void Pump()
	{
		object item;
		while (_inbox.TryDequeue(out item))
		{
			if (item is string)
			{
				// Strings are the connection events, dispatched with no data.
				_dispatcher.DispatchEvent((string)item, null);
			}
			else
			{
				Dispatch((ReceivePackage)item);
			}
		}
	}

	private void Dispatch(ReceivePackage pack)
	{
		List<CmdListener> list;
		if (!_cmdListeners.TryGetValue(pack.CmdID, out list))
		{
			return;
		}
		// Walks a copy so a listener may add or remove listeners while it is being called.
		foreach (CmdListener l in list.ToArray())
		{
			// Each typed listener gets its own protobuf deserialization of the body; untyped ones
			// get the package itself.
			l.listener(l.type == null ? pack : Serializer.NonGeneric.Deserialize(l.type, pack.BodyStream));
		}
	}

	public void Close(bool dispatch)
	{
		TcpClient client = _client;
		_client = null;
		_stream = null;
		if (client != null)
		{
			client.Close();
			if (dispatch)
			{
				// Raised right away, since the reader of the closed client does not queue its own
				// Close.
				_dispatcher.DispatchEvent("Close", null);
			}
		}
	}

	public void Send(int cmd, object body)
	{
		NetworkStream stream = _stream;
		if (stream == null)
		{
			Debug.Log("socket not connected, cmd " + cmd + " dropped");
			return;
		}
		byte[] bytes = CmdUtil.Pack(cmd, body);
		try
		{
			// Writes on the caller's thread; a failure is only logged.
			stream.Write(bytes, 0, bytes.Length);
		}
		catch (Exception e)
		{
			Debug.Log("socket send failed: " + e.Message);
		}
	}

	public void AddCmdListener(int cmd, Action<object> listener, Type type)
	{
		List<CmdListener> list;
		if (!_cmdListeners.TryGetValue(cmd, out list))
		{
			list = new List<CmdListener>();
			_cmdListeners[cmd] = list;
		}
		// A listener already present for this command is not added again and keeps the type it was
		// first added with.
		if (list.Find(l => l.listener == listener) == null)
		{
			list.Add(new CmdListener { listener = listener, type = type });
		}
	}

	public void RemoveCmdListener(int cmd, Action<object> listener)
	{
		List<CmdListener> list;
		if (_cmdListeners.TryGetValue(cmd, out list))
		{
			list.RemoveAll(l => l.listener == listener);
		}
	}

	public void AddEventListener(string type, Action<BaseEvent> listener)
	{
		_dispatcher.AddEventListener(type, listener);
	}

	public void RemoveEventListener(string type, Action<BaseEvent> listener)
	{
		_dispatcher.RemoveEventListener(type, listener);
	}
}

/// <summary>The room (battle) server's connection: MsgTypeCmd frames.</summary>
public class SocketManager
{
	/// <summary>
	/// Listeners added here survive reconnects, since Connect never clears them.
	/// </summary>
	private static NetSocket _socket = new NetSocket();

	public static void Connect(string address)
	{
		_socket.Connect(address);
	}

	public static void Close(bool dispatch = true)
	{
		_socket.Close(dispatch);
	}

	public static void Send<T>(MsgTypeCmd cmd, T body)
	{
		_socket.Send((int)cmd, body);
	}

	/// <summary>
	/// Every listener added here receives the body deserialized as T.
	/// </summary>
	public static void AddCmdListener<T>(MsgTypeCmd cmd, Action<object> listener)
	{
		_socket.AddCmdListener((int)cmd, listener, typeof(T));
	}

	public static void RemoveCmdListener(MsgTypeCmd cmd, Action<object> listener)
	{
		_socket.RemoveCmdListener((int)cmd, listener);
	}

	public static void AddEventListener(string type, Action<BaseEvent> listener)
	{
		_socket.AddEventListener(type, listener);
	}

	public static void RemoveEventListener(string type, Action<BaseEvent> listener)
	{
		_socket.RemoveEventListener(type, listener);
	}
}
