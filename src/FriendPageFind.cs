/*
 * Find-friends page. It shows the player's own account ID and a QR code, and offers a scan button
 * plus two buttons that open ModuleManager modules. A search by account ID can start either from
 * the text box or from a scan result. Both routes go through SearchPlayer, which rejects null,
 * empty or own IDs before asking FriendDataPageFind to search.
 */
using UnityEngine;
using System;
using UnityEngine.Events;
using UnityEngine.UI;

public class FriendPageFind : FriendPage
{
	public Button BtnSaoYiSao;
	public Button BtnRadar;
	public Button BtnYaoYiYao;
	public Image QRCode;
	public InputField SearchBox;

	public Text AcountID;

	public FriendPageFind()
	{
	}

	public override void OnAwake()
	{
		BtnSaoYiSao = transform.Find("BtnSaoYiSao").GetComponent<Button>();
		BtnSaoYiSao.onClick.AddListener(SaoYiSaoOnClick);

		BtnRadar = transform.Find("BtnRadar").GetComponent<Button>();
		BtnRadar.onClick.AddListener(RadarOnClick);

		BtnYaoYiYao = transform.Find("BtnYaoYiYao").GetComponent<Button>();
		BtnYaoYiYao.onClick.AddListener(YaoYiYaoOnClick);

		AcountID = transform.Find("AcountID").GetComponent<Text>();
		QRCode = transform.Find("QRCode").GetComponent<Image>();

		SearchBox = transform.Find("SearchBox").GetComponent<InputField>();
		SearchBox.onEndEdit.AddListener(onEndEdit);
	}

	public override void Open(bool show)
	{
		gameObject.SetActive(show);

		// The QR sprite is built on the first opening and reused after that.
		if(QRCode.sprite == null)
		{
			QRCode.sprite = ShareTool.Instance.CreateQRCode(ShareTool.Instance.PlayerAccount);
		}

		AcountID.text = LoginManager.Account.ToString();
	}

	public override void Refresh()
	{
	}

	private void SaoYiSaoOnClick()
	{
		// The scan receives QRCodeScanOverSearch as a callback, which reads ScanResult and
		// searches with it.
		SingletonBase<QRCodeScan>.Ins.Start(QRCodeScanOverSearch);
	}

	private void RadarOnClick()
	{
		ModuleManager.Show(ModuleType.FRIEND_RADAR, null);
	}

	private void YaoYiYaoOnClick()
	{
		ModuleManager.Show(ModuleType.FRIEND_YAOYIYAO, null);
	}

	private void SDKCallBackOpenRadar()
	{
	}

	private void SDKCallBackOpenYao1Yao()
	{
	}

	public void onValueChanged(string txt)
	{
	}

	public void onEndEdit(string txt)
	{
		// End-of-edit can deliver empty text, and SearchPlayer answers that with a prompt instead
		// of a request.
		SearchPlayer(txt);

	}

	// Input an accountID to search this guy.
	public void SearchPlayer(string _accountID)
	{
		if (_accountID == null)
		{
			PopManager.ShowSimpleItem("搜索ID不能为空");
			return;
		}

		if (_accountID.Equals(string.Empty))
		{
			PopManager.ShowSimpleItem("请输搜索入ID");
			return;
		}
        // Upper-casing is used only for the self-check. For example, "ab12" is compared as "AB12",
        // but the request below still sends _accountID as typed.
        string accountID = _accountID.ToUpper();
        if (accountID.Equals(LoginManager.Account))
		{
			PopManager.ShowSimpleItem("关注对象不能为自己");
			return;
		}

		SingletonBase<FriendDataPageFind>.Ins.RequestSearch(_accountID);
	}

	public void QRCodeScanOverSearch()
	{
		SearchPlayer(SingletonBase<QRCodeScan>.Ins.ScanResult);
	}
}
