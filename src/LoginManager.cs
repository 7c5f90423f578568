using UnityEngine;
using System.Collections;
using usercmd;
using System.Collections.Generic;
using ProtoBuf;
using Protocol.Bussiness;
using System;
using System.Xml;
using Gamelogic.Extensions;
public class LoginManager
{
	public const string LOCAL_ACCOUNT = "LOCAL_WOB_UNITY_ACCOUNT";
	public const string LOCAL_PASSWORD = "LOCAL_PASSWORD";
	public const string LOCAL_NAME = "LOCAL_NAME";

	public const string LOCAL_DEVICE_NO = "LOCAL_DEVICE_NO";

	public const string LOCAL_BINDPHONE = "LOCAL_MOPE_BINDPHONE";
	private const int team = 1;//队伍
	public static string DefaultIP = string.Empty;
	public static string DefaultPORT = string.Empty;
	public static string CDN_IP = null;
	public static string CDN_PORT = null;
	public static string CDN_SERVERNAME = null;
	public static string IP = null;
	public static ulong playerId = 123456789;
	public static string Account = string.Empty;
	public static string DeviceModel = string.Empty;
	public static string DeviceNo = string.Empty;
    public static string Password = string.Empty;
	public static string PasswordByServer = string.Empty;
    public static string Name = string.Empty;
	public static uint playerRankLv = 0; //(玩家等级)
	public static uint playerRankScore = 0; //(玩家等级分数)
	public static uint playerMaxRank = 0; //最高等级
	public static uint local = 0;
	public static string phoneNum = null;//(手机)	
	public static uint sex = 0; 
	public static uint age = 0;  
	public static uint headIconIndex = 1;//(玩家默认头像id)
	public static string headPassIcon = string.Empty;//过关拿到的头像
	public static List<uint> activedHeadIconList = new List<uint>();//(可用头像id列表)
	public static List<uint> achlistList=new List<uint>();

  
	public static ObservedValue<uint> jiangguo = new ObservedValue<uint>(0);
	public static ObservedValue<uint> mushRoom = new ObservedValue<uint>(0);
	public static readonly List<uint> defaultActivedHeadIconList = new List<uint>() {1, 2, 3, 4, 5, 6, 7, 8};  //默认可用玩家头像列表
	public static readonly uint defaultHeadIconIndex = 1; //默认玩家头像id

	public static readonly uint defaultTeamBattleMapId = 1101;	// 组队场(暂定)

	public static string PORT;
	public static string Version = "1.0.0";
	public static uint frame = 0;
	private static string _teamServerAddress;
	private static string _roomServerAddress;
	private static string _teamServerkey;
	private static string _roomServerkey;
	private static Dictionary<string, string> _cookies;
	private static int _reloginTimes = 0;
    public static bool isLeaveBattleByTeamInvite = false;
    public static ulong currentTeamInviteId = 0;
	static bool isSwitchacc = false;

    static ulong maxTryLoginCount = 5;

    static XmlDocument _cdnConfig;
    static string _reserveIP;
    static string _reservePORT;
	public static void Login(string account, string passWord, bool switchAccount=false)
	{
		DeviceModel = SystemInfo.deviceModel;
		Debug.Log("DeviceModel: " + DeviceModel);
		Account = account.Trim();
		Password = passWord.Trim();
		isSwitchacc = switchAccount;

		MainEntry.Instance.StartCoroutine(RequestLoginRequest(Initiator.instance.serverIP, Initiator.instance.serverPort));
	}

    public static void InitAccountCache()
    {
        try
        {
            if (PlayerPrefs.HasKey(LOCAL_NAME))
            {
				if (string.IsNullOrEmpty(PlayerPrefs.GetString(LOCAL_NAME).Trim()))
                {
                    Name = StringUtil.GetName();
                }
                else
                {
					Name = PlayerPrefs.GetString(LOCAL_NAME);
                }
            }

            if (PlayerPrefs.HasKey(LOCAL_ACCOUNT))
            {
                Account = PlayerPrefs.GetString(LOCAL_ACCOUNT);
            }

            if (PlayerPrefs.HasKey(LOCAL_PASSWORD))
            {
				Password = PlayerPrefs.GetString(LOCAL_PASSWORD);
            }

        }
        catch
        {
            Debug.Log("Get Local Account Error....");
        }

    }

    public static void ClearAccountCache()
    {
    }

    public static void SaveAccount()
    {
        try
        {
			PlayerPrefs.SetString(LOCAL_ACCOUNT, Account);
			// Saved as the MD5 the login sends, which the next login sends as it is (32 characters).
			PlayerPrefs.SetString(LOCAL_PASSWORD, Password.Length != 32 && Password.Length > 0 ? GeneralUtils.ToMd5(Password) : Password);
        }
        catch
        {
            Debug.Log("Save Local Account Error....");
        }

    }

	private static IEnumerator RequestLoginRequest(string ip, string port)
	{
		WWWForm form = new WWWForm();
		form.AddField("c", 1);
		if(RoomDebugMgr.Instance != null && RoomDebugMgr.Instance.IsUseDebugAcc)
		{
			form.AddField("a", string.Empty);
		}
		else{
			form.AddField("a", Account);
		}
		form.AddField ("n", Uri.EscapeDataString (Name));
		if (Password.Length != 32 && Password.Length > 0) 
		{
			string passwordOfMd5 = GeneralUtils.ToMd5 (Password);
			form.AddField ("p", Uri.EscapeDataString (passwordOfMd5));
		} 
		else 
		{
			form.AddField ("p", Uri.EscapeDataString (Password));
		}
		form.AddField("ver", Uri.EscapeDataString(VersionManager.localVersion));
        form.AddField("dev", Uri.EscapeDataString(DeviceNo));

        {
#if UNITY_EDITOR || UNITY_ANDROID
            string os = "android";
#elif UNITY_IPHONE
            string os = "ios";
#else
            string os = "unknow";
#endif
            form.AddField("device", Uri.EscapeDataString(os));
        }
		form.AddField("r", 1);//是否是机器人
        form.AddField("phonetype", Uri.EscapeDataString(DeviceModel));
		form.AddField("switchacc", isSwitchacc == false ? 0 : 1);
        IP = ip;
        PORT = port;
		string url = "http://" + IP + ":" + PORT + "/msg";
		Debug.Log("try login... " + url + " account:" + Account + " name:" + Name + " dev:" + DeviceNo + " switchacc:" + isSwitchacc);
		WWW www = new WWW(url, form.data);
		yield return www;
        if (www.error != null)
        {
            if (_reloginTimes > 10)
            {
                SceneLoadingPanel.Instance.SetTitle("游戏登录失败，请检查您的网络设置...");
            }
            if (_reloginTimes % 2 == 0)
            {
                MainEntry.Instance.StartCoroutine(RequestLoginRequest(Initiator.instance.serverIP, Initiator.instance.serverPort));
            }
            else
            {
                MainEntry.Instance.StartCoroutine(ReloadFromCDN());
            }
            _reloginTimes++;
        }
        else if (www.isDone)
        {
            _reloginTimes = 0;
			ByteArray receiveBytes = new ByteArray();
			receiveBytes.WriteBytes(www.bytes, 0);
			ReceivePackage pack = CmdUtil.ParseCmd(receiveBytes);

			if (pack.CmdID == 4)
			{
				RetErrorMsg errorMsg = Serializer.Deserialize<RetErrorMsg>(pack.BodyStream);
				Debug.Log("login error code:" + errorMsg.RetCode + " para:" + errorMsg.Params);
				DispatchEvent("loginError", "登录失败");

                if (errorMsg.RetCode == LoginServerErrorCode.ErrorCodeNotExist || errorMsg.RetCode == LoginServerErrorCode.ErrorCodePass || errorMsg.RetCode == LoginServerErrorCode.ErrorCodeMaxErr)
				{
                    if (Global.isFirstLogin)
                    {
                        PopManager.ShowSimpleItem("缓存账号不存在,正在尝试用游客账号登录", POP_TYPE.EVIL, 1.5f);
                    }
                    else
                    {
                        if (errorMsg.RetCode == LoginServerErrorCode.ErrorCodeNotExist)
                        {
                            PopManager.ShowSimpleItem("账号不存在", POP_TYPE.EVIL, 1.5f);
                        }
                        else if (errorMsg.RetCode == LoginServerErrorCode.ErrorCodeMaxErr)
                        {
                            PopManager.ShowSimpleItem("错误次数已达上限，请次日零点后再试", POP_TYPE.EVIL, 1.5f);
                        }
                        else
                        {
                            if (errorMsg.Params > 0)
                            {
                                PopManager.ShowSimpleItem("账号或密码错误", POP_TYPE.EVIL, 1.5f);
                            }
                            else
                            {
                                PopManager.ShowSimpleItem("错误次数已达上限，请次日零点后再试", POP_TYPE.EVIL, 1.5f);
                            }
                        }
                        if (PlayerPrefs.HasKey(LOCAL_ACCOUNT))
                        {
                            Account = PlayerPrefs.GetString(LOCAL_ACCOUNT);
                        }

                        if (PlayerPrefs.HasKey(LOCAL_PASSWORD))
                        {
                            Password = PlayerPrefs.GetString(LOCAL_PASSWORD);
                        }
                    }
				}
                else if (errorMsg.RetCode == LoginServerErrorCode.ErrorCodeWhiteList)
                {
                    AlertUI.Show("服务器维护中，请稍后再试...", RetryLogin, EnumAlertStyle.BLUE_BUYI, null, "登录");
                    yield break;
                }

                if (Global.isFirstLogin)
                {
                    Account = string.Empty;
                    Password = string.Empty;
                    PasswordByServer = string.Empty;
                    MainEntry.Instance.StartCoroutine(RequestLoginRequest(LoginManager.IP, LoginManager.PORT));
                }
			}
			else
			{
				RetLoginMsg loginMsg = Serializer.Deserialize<RetLoginMsg>(pack.BodyStream);
				Debug.Log("login success account:" + loginMsg.Account + " id:" + loginMsg.Id + " phoneNum " + loginMsg.tel + " headIconIndex " + loginMsg.icon);
				
				Account = loginMsg.Account;
				headPassIcon = loginMsg.PassIcon;
				PasswordByServer = loginMsg.Password;            
				if (string.IsNullOrEmpty(Password)) Password = PasswordByServer; // a guest keeps the server's password (SaveAccount saves Password)
				playerId = loginMsg.Id;
                sex = loginMsg.sex;
				age = loginMsg.age;
				headIconIndex = loginMsg.icon < 1 ? defaultHeadIconIndex : loginMsg.icon;
				phoneNum = loginMsg.tel;     
				
				playerMaxRank = loginMsg.MaxLevel;
				SaveAccount();

				long serverTime = loginMsg.TimeNow / (long)Mathf.Pow(10, 9);
				TimeManager.SetTime(serverTime);

				_cookies = new Dictionary<string, string>();
				_cookies.Add("COOKIE", www.responseHeaders["SET-COOKIE"]);
				HttpManager.cookies = _cookies;
				HttpManager.ip = IP;
				HttpManager.port = PORT;
				MainEntry.Instance.StartCoroutine(RequestTeamServerAddress());
			}
		}
	}

    static void RetryLogin()
    {
        MainEntry.Instance.StartCoroutine(RequestLoginRequest(Initiator.instance.serverIP, Initiator.instance.serverPort));
    }

    static IEnumerator ReloadFromCDN()
    {
        if (_cdnConfig != null)
        {
            if (string.IsNullOrEmpty(_reserveIP))
            {
                MainEntry.Instance.StartCoroutine(RequestLoginRequest(Initiator.instance.serverIP, Initiator.instance.serverPort));
            }
            else
            {
                MainEntry.Instance.StartCoroutine(RequestLoginRequest(_reserveIP, _reservePORT));
            }
            yield break;
        }

        WWW www = new WWW(Initiator.instance.cdnUrl + "Main" + AssetPathUtil.XML_SUFFIX);
        yield return www;

        if (www.error == null)
        {
            Debug.Log("reload from cdn success...");
            _cdnConfig = new XmlDocument();
            _cdnConfig.XmlResolver = null;
            _cdnConfig.LoadXml(www.text);
            XmlNode node = _cdnConfig.SelectSingleNode("root").SelectSingleNode("reserveIP");
            XmlElement el = node as XmlElement;
            if (el != null && el.HasAttribute("IP"))
            {
                _reserveIP = el.GetAttribute("IP");
                _reservePORT = el.GetAttribute("port");
                Debug.Log("load reserveIP:" + _reserveIP + " port:" + _reservePORT);
                MainEntry.Instance.StartCoroutine(RequestLoginRequest(_reserveIP, _reservePORT));
            }
            else
            {
                MainEntry.Instance.StartCoroutine(RequestLoginRequest(Initiator.instance.serverIP, Initiator.instance.serverPort));
            }
        }
        else
        {
            MainEntry.Instance.StartCoroutine(RequestLoginRequest(Initiator.instance.serverIP, Initiator.instance.serverPort));
        }
    }

	private static IEnumerator RequestTeamServerAddress()
	{
		WWWForm form = new WWWForm();
		form.AddField("c", 2);
		string url = "http://" + IP + ":" + PORT + "/msg";
		WWW www = new WWW(url, form.data, _cookies);
		
		yield return www;
		if (www.error != null)
		{
			Debug.Log("Request Team Server Address fail... error is: " + www.error);
		}
		else if (www.isDone)
		{
			ByteArray receiveBytes = new ByteArray();
			receiveBytes.WriteBytes(www.bytes, 0);
			ReceivePackage pack = CmdUtil.ParseCmd(receiveBytes);

			if (pack.CmdID == 4)
			{
				RetErrorMsg errorMsg = Serializer.Deserialize<RetErrorMsg>(pack.BodyStream);
				Debug.Log("Login error code " + errorMsg.RetCode + " para " + errorMsg.Params);
				DispatchEvent("loginError", "服务器地址获取失败");
			}
			else
			{
				RetGateAddr teamAddr = Serializer.Deserialize<RetGateAddr>(pack.BodyStream);
				_teamServerkey = teamAddr.Key;
				_teamServerAddress = teamAddr.Address;
				Debug.Log("Connect Team Server Adress " + _teamServerAddress);
				ConnectTeamServer();
			}
		}
	}

	public static void ConnectTeamServer()
	{
		TeamSocketManager.AddEventListener("ConnectFaild", OnSocketConnectFail);
		TeamSocketManager.AddEventListener("Connect", OnTeamServerConnect);
		TeamSocketManager.Connect(_teamServerAddress);
	}

	private static void OnTeamServerConnect(BaseEvent evt)
	{
		Debug.Log("Team Server Connect Success");
		ReqTeamLogin req = new ReqTeamLogin();
		req.Name = Name;
		req.Key = _teamServerkey;
		TeamSocketManager.AddCmdListener(TeamCmd.Login, OnTeamServerLoginSuccess);
		TeamSocketManager.Send<ReqTeamLogin>(TeamCmd.Login, req);
	}

	private static void OnTeamServerLoginSuccess(object obj)
	{
		Global.isFirstLogin = false;
		TeamSocketManager.RemoveCmdListener(TeamCmd.Login, OnTeamServerLoginSuccess);
		Debug.Log("Team Server Login Success");
		DispatchEvent("loginSuccessForUI", "LOGIN_SUCCESS_ForUI");
		DispatchEvent("loginSuccess", "LOGIN_SUCCESS");
	}
	
	private static void OnLoginSuccess(BaseEvent evt)
	{
		MainEntry.Instance.StartCoroutine(TryReconnectRoom());
	}

	public static IEnumerator TryInRoom(int useTicketCount = 0)
	{
		if (_isRequestingInRoom)
		{
			yield break;
		}
		_isRequestingInRoom = true;
		WWWForm form = new WWWForm();
		form.AddField("c", 3);
		form.AddField("ver", Uri.EscapeDataString(VersionManager.localVersion));
		form.AddField("model", BattleModel.Ins.battleMode.ToString());
		form.AddField("scene", BattleModel.Ins.mapID.ToString());
		form.AddField("ticketnum", useTicketCount);
		string url = "http://" + IP + ":" + PORT + "/msg";
		WWW www = new WWW(url, form.data, _cookies);

		yield return www;
		if (www.error != null)
		{
			Debug.Log("Request Team Server Address fail... error is: " + www.error);
			DispatchEvent("loginRoomError", "error");
			_isRequestingInRoom = false;
		}
		else if (www.isDone)
		{
			ByteArray receiveBytes = new ByteArray();
			receiveBytes.WriteBytes(www.bytes, 0);
			ReceivePackage pack = CmdUtil.ParseCmd(receiveBytes);
			
			if (pack.CmdID == 4)
			{
				RetErrorMsg errorMsg = Serializer.Deserialize<RetErrorMsg>(pack.BodyStream);
				Debug.Log("tryInRoom error code " + errorMsg.RetCode + " para " + errorMsg.Params);
				if (errorMsg.RetCode == LoginServerErrorCode.ErrorCodeSurvivalBattleRankError)
				{
					PopManager.ShowSimpleItem("段位达到白银V及以才能进入", POP_TYPE.EVIL, 1.5f);
				}
                else if (errorMsg.RetCode == LoginServerErrorCode.ErrorCodeObjNum)
                {
                    PopManager.ShowSimpleItem("入场券不足", POP_TYPE.EVIL, 1.5f);
                }
				DispatchEvent("loginRoomError", "error");
				_isRequestingInRoom = false;
			}
			else
			{
				RetIntoFRoom retIntoFRoom = Serializer.Deserialize<RetIntoFRoom>(pack.BodyStream);
				_roomServerAddress = retIntoFRoom.Addr;
				_roomServerkey = retIntoFRoom.Key;
				BattleModel.Ins.battleMode = (int)retIntoFRoom.Model;
				BattleModel.Ins.myTicket = retIntoFRoom.ticketnum;
				Debug.Log("Connect Room Adress " + retIntoFRoom.Addr);
				SocketManager.AddEventListener("Connect", OnConnectRoomSuccess);
				SocketManager.AddEventListener("ConnectFaild", onTryInRoomFail);
				SocketManager.Connect(_roomServerAddress);


			}
		}
	}

	public static void TryInRoom(RetIntoFRoom retIntoFRoom){
		_roomServerAddress = retIntoFRoom.Addr;
		_roomServerkey = retIntoFRoom.Key;
		BattleModel.Instance.battleMode = (int)retIntoFRoom.Model;
		BattleModel.Instance.mapID = retIntoFRoom.SceneId;
		SocketManager.AddEventListener("Connect", OnConnectRoomSuccess);
		SocketManager.AddEventListener("ConnectFaild", onTryInRoomFail);
		SocketManager.Connect(_roomServerAddress);
	}

	public static void TryInTeamRoom(string roomServerAddress, string roomServerkey)
	{
		_roomServerAddress = roomServerAddress;
		_roomServerkey = roomServerkey;
		BattleModel.Instance.battleMode = BattleModeType.TEAM;
		BattleModel.Instance.mapID = defaultTeamBattleMapId;
		
		SocketManager.AddEventListener("Connect", OnConnectRoomSuccess);
		SocketManager.AddEventListener("ConnectFaild", onTryInRoomFail);
		SocketManager.Connect(_roomServerAddress);
	}



	private static void OnConnectRoomSuccess(BaseEvent obj)
	{
		Debug.Log("onTryGetRoomInfo Sucess...roomServerkey, " + _roomServerkey + " Name, " + Name);
		SocketManager.RemoveEventListener("Connect", OnConnectRoomSuccess);
		SocketManager.RemoveEventListener("ConnectFaild", onTryInRoomFail);

        _isRequestingInRoom = false;

		if (BattleModel.Instance.battleMode == BattleModeType.LIMIT_TIME)
		{
			StageManager.Show(EnumStageType.LIMIT_BATTLE);
		}
		else if (BattleModel.Instance.battleMode == BattleModeType.TEAM)
		{
			StageManager.Show(EnumStageType.TEAM_BATTLE);
		}
		else
		{
			StageManager.Show(EnumStageType.BATTLE);
		}
	}

	public static string roomServerKey
	{
		get
		{
			return _roomServerkey;
		}
	}
	public static IEnumerator TryReconnectRoom()
	{
		Debug.Log("TryReconnectRoom");
		WWWForm form = new WWWForm();
		string url = "http://" + IP + ":" + PORT + "/msg";
		WWW www = new WWW(url, form.data, _cookies);
		
		yield return www;
	}

	private static void OnRecoverEvent()
	{
		
		MainEntry.Instance.StartCoroutine(TryInRoom());
	}

	private static void OnCloseAlertEvent()
	{
		Debug.Log("OnCloseAlertEvent");
	}

	private static void OnRoomServerLoginSuccess(BaseEvent obj)
	{
	}

    static bool _isRequestingInRoom = false;
	private static void onTryInRoomFail(BaseEvent obj)
	{
		Debug.Log("onTryInRoomFail...");
        _isRequestingInRoom = false;

		DispatchEvent("loginRoomError", "error");
	}
	
	private static void OnSocketConnectFail(BaseEvent evt)
	{
		Debug.Log("Connect server fail...please retry");
	}

    static EventDispatcher _dispatcher = new EventDispatcher();

    public static void RemoveAllEventListener()
    {
        _dispatcher.RemoveAllEventListener();
    }

    public static bool HasEventListener(string type)
    {
        return _dispatcher.HasEventListener(type);
    }
    public static void AddEventListener(string type, Action<BaseEvent> listener)
    {
        _dispatcher.AddEventListener(type, listener);
    }

    public static void RemoveEventListener(string type, Action<BaseEvent> listener)
    {
        _dispatcher.RemoveEventListener(type, listener);
    }                                  

    public static void DispatchEvent(string type, object eventObj = null)  
    {
        _dispatcher.DispatchEvent(type, eventObj);
    }
}
