namespace usercmd
{
	/// <summary>
	/// Commands of the HTTP message server: sent as the form field "c" (HttpManager.CreateWWWForm)
	/// and echoed as the reply package's CmdID. 1-4 are taken by LoginManager's login (1), team gate
	/// address (2), into room (3) and the error reply (4), so these start above them.
	/// </summary>
	public enum MsgType
	{
		CheckConnect = 101,
		GetIcons = 102,
		NotifyMoneyMessage = 103,
		AchievementList = 104,
		DetailInfo = 105,
		CheckSeason = 106,
		GetTopScore = 107,
		GetActivityInfos = 108,
		GetActivityAward = 109,
		AddSignin = 110,
		GetSignin = 111,
		RecvSReward = 112,
		SkinShopList = 113,
		BuySkin = 114,
		UseSkin = 115,
		UnuseSkin = 116,
		EquOnOff = 117,
		ShareData = 118,
		SnsDetailInfo = 119,
		HonorList = 120,
		MatchList = 121,
		SetUserSign = 122,
		UpdateLocalDesc = 123,
		GetPhotoList = 124,
		ShowPhoto = 125,
		DelPhoto = 126,
		Praise = 127,
		DelPraise = 128,
		SetIcon = 129,
		FansNumRankList = 130,
		AddReport = 131,
		AddFollow = 140,
		UnFollow = 141,
		AddBanList = 142,
		DelBanList = 143,
		JoinFriendGame = 144,
		// The friend screen (150-159).
		RelationStat = 150,
		SearchUsers = 151,
		FollowList = 152,
		FansList = 153,
		BanInfoList = 154,
		UsersNearby = 155,
		GLevelRankList = 156,
		VehicleList = 160,	// the player's vehicles (no fields)
	}
}
