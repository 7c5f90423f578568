using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using ProtoBuf;
using Protocol.Bussiness;
using usercmd;

/// <summary>Which path of the HTTP server a request goes to.</summary>
public enum EnumHTTPHead
{
	Message,	// POST http://ip:port/msg
}

/// <summary>
/// The HTTP message server's client: CreateWWWForm(cmd) starts a form with c = cmd, Request posts
/// it with the login's cookie to http://ip:port/msg, and the reply package goes as an HttpEvent to
/// the listeners of that cmd on the main thread (no body when the request failed or the server
/// answered RetErrorMsg).
/// </summary>
public class HttpManager
{
	public static Dictionary<string, string> cookies;
	public static string ip;
	public static string port;

	private static Dictionary<WWWForm, MsgType> _formCmds = new Dictionary<WWWForm, MsgType>();
	private static EventDispatcher _listeners = new EventDispatcher();	// by cmd: an HttpEvent's type is its MsgType's name

	public static WWWForm CreateWWWForm(MsgType cmd)
	{
		WWWForm form = new WWWForm();
		form.AddField("c", (int)cmd);
		_formCmds[form] = cmd;
		return form;
	}

	public static void Request(WWWForm form, EnumHTTPHead head = EnumHTTPHead.Message)
	{
		MsgType cmd;
		if (!_formCmds.TryGetValue(form, out cmd))
		{
			Debug.LogError("HttpManager.Request: form not made by CreateWWWForm");
			return;
		}
		_formCmds.Remove(form);
		MainEntry.Instance.StartCoroutine(DoRequest(form, cmd));
	}

	private static IEnumerator DoRequest(WWWForm form, MsgType cmd)
	{
		string url = "http://" + ip + ":" + port + "/msg";
		WWW www = new WWW(url, form.data, cookies ?? new Dictionary<string, string>());
		yield return www;
		HttpEvent evt = new HttpEvent(cmd);
		if (www.error != null)
		{
			Debug.Log("http " + cmd + " failed: " + www.error);
		}
		else
		{
			ByteArray bytes = new ByteArray();
			bytes.WriteBytes(www.bytes, 0);
			ReceivePackage pack = CmdUtil.ParseCmd(bytes);
			if (pack.CmdID == 4)
			{
				RetErrorMsg error = Serializer.Deserialize<RetErrorMsg>(pack.BodyStream);
				Debug.Log("http " + cmd + " error code:" + error.RetCode + " para:" + error.Params);
			}
			else
			{
				evt.body = pack.Body;
			}
		}
		_listeners.DispatchEventInstance(evt);
	}

	public static void AddCmdListener(MsgType cmd, Action<BaseEvent> listener)
	{
		_listeners.AddEventListener(cmd.ToString(), listener);
	}

	public static void RemoveCmdListener(MsgType cmd, Action<BaseEvent> listener)
	{
		_listeners.RemoveEventListener(cmd.ToString(), listener);
	}
}

/// <summary>An HTTP reply for one MsgType: its protobuf body, none when the request failed or the server answered an error.</summary>
public class HttpEvent : BaseEvent
{
	public byte[] body;

	public HttpEvent(MsgType cmd) : base(cmd.ToString())
	{
	}

	public bool HasBody()
	{
		return body != null;
	}

	/// <summary>The body as T; default (null) when there is none.</summary>
	public T GetData<T>()
	{
		if (body == null)
		{
			return default(T);
		}
		return Serializer.Deserialize<T>(new MemoryStream(body));
	}
}
