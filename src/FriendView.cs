/*
 * Shows one player row with head icon, sex marker, name, rank stars and status, and tracks whether
 * the row's toggle is checked. Init looks up the child objects once. Each Show overload copies the
 * same fields from one of three message types and wires the toggle, and Hide unwires it.
 * isSelected and the toggle are kept in step both ways: the IsSelected setter pushes into the
 * toggle, and the toggle's listener writes back to the field.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using usercmd;

class FriendView:MonoBehaviour
{
	Toggle selectBtn;
	Image headIcon;
	GameObject boy;
	GameObject girl;
	Text nick;
	Text rankName;
	int maxStar = 5;
	/// <summary>
	/// starList holds the filled star image of each slot, and starBgList holds the slot object that
	/// parents it, so each slot can show as filled, empty or hidden.
	/// </summary>
	List<GameObject> starList;
	List<GameObject> starBgList;
	public ulong id;
	Text status;

	bool isSelected = false;
	/// <summary>
	/// The setter also moves the toggle, so it needs Init to have run first; onSelect writes only
	/// the field, so a user click does not loop back into the toggle.
	/// </summary>
	public bool IsSelected {
		get {
			return isSelected;
		}
		set {
			isSelected = value;
			selectBtn.isOn = isSelected;
		}
	}

	ShowPlayerProfileUtil showPlayerProfileUtil;

	/// <summary>
	/// Must run before Show, Hide or IsSelected, because every UI reference used there is looked up
	/// here.
	/// </summary>
	public void Init ()
	{
		selectBtn = transform.FindChild ("SelectBtn").GetComponent<Toggle> ();
		headIcon = transform.FindChild ("HeadIcon").GetComponent<Image> ();
		showPlayerProfileUtil=headIcon.gameObject.AddComponent<ShowPlayerProfileUtil>();
		status = transform.FindChild ("Status").GetComponent<Text> ();
		boy = transform.FindChild ("Boy").gameObject;
		girl = transform.FindChild ("Girl").gameObject;
		nick = transform.FindChild ("Name").GetComponent<Text> ();
		rankName = transform.FindChild ("Rank").GetComponent<Text> ();
		starList = new List<GameObject> ();
		starBgList = new List<GameObject> ();
		for (int i = 0; i<maxStar; i++) {
			// Slots are found by the child names "star (0)" through "star (4)" under Rank, each
			// with a child "Image" for the filled star.
			var starParent = transform.FindChild ("Rank/star (" + i + ")").gameObject;
			starBgList.Add (starParent);
			var star = starParent.transform.FindChild ("Image").gameObject;
			starList.Add (star);
		}

	}

	public void Show (RetUsersInviteNearby.InviteMem inviteMem)
	{
		id = inviteMem.Id;
		IsSelected = false;
		selectBtn.onValueChanged.AddListener (onSelect);
		this.gameObject.SetActive (true);
		ResourceManager.GetResource (AssetPathUtil.GetUI ("HeadIcons/" + inviteMem.Icon), OnGetMyIcon);
		// A Sex of 0 shows the girl marker; any other value shows the boy marker.
		boy.SetActive (inviteMem.Sex != 0);
		girl.SetActive (inviteMem.Sex == 0);
		nick.text = inviteMem.Account;
		UpdateRankStar ((int)inviteMem.Level, (int)inviteMem.Scores);
		UpdateStats ((PlayerStatus)(int)inviteMem.State);
		showPlayerProfileUtil.Id=id;
	}

	public void Show (RetOnlineFriendList.FriendData friendData)
	{
		id = friendData.Id;
		IsSelected = false;
		selectBtn.onValueChanged.AddListener (onSelect);
		this.gameObject.SetActive (true);
		ResourceManager.GetResource (AssetPathUtil.GetUI ("HeadIcons/" + friendData.Icon), OnGetMyIcon);
		boy.SetActive (friendData.Sex!= 0);
		girl.SetActive (friendData.Sex == 0);
		nick.text = friendData.Account;
		UpdateRankStar ((int)friendData.Level, (int)friendData.Scores);
		UpdateStats ((PlayerStatus)(int)friendData.State);
		showPlayerProfileUtil.Id=id;
	}

	public void Show (RetPreTeamMemList.TeamMem teamMem){
		id = teamMem.Id;
		IsSelected = false;
		selectBtn.onValueChanged.AddListener (onSelect);
		this.gameObject.SetActive (true);
		ResourceManager.GetResource (AssetPathUtil.GetUI ("HeadIcons/" + teamMem.Icon), OnGetMyIcon);
		boy.SetActive (teamMem.Sex!= 0);
		girl.SetActive (teamMem.Sex == 0);
		nick.text = teamMem.Account;
		UpdateRankStar ((int)teamMem.Level, (int)teamMem.Scores);
		UpdateStats ((PlayerStatus)(int)teamMem.State);
		showPlayerProfileUtil.Id=id;
	}

	/// <summary>
	/// The loaded asset is used as a prefab: a temporary instance is made only to read its
	/// SpriteRenderer sprite and is then destroyed. On a null result the previous sprite stays.
	/// </summary>
	void OnGetMyIcon (object obj)
	{
		if (obj != null) {
			GameObject icon = GameObject.Instantiate ((UnityEngine.GameObject)obj);
			headIcon.sprite = icon.GetComponent<UnityEngine.SpriteRenderer> ().sprite;
			Destroy (icon);
		}
	}

	/// <summary>
	/// Scores is the number of filled slots and the rank's Star is the number of slots shown. For
	/// example, Star 4 and scores 2 give slots 0 and 1 filled, 2 and 3 empty, and 4 hidden. Scores
	/// is tested first, so a score above Star still fills that many slots, up to maxStar.
	/// </summary>
	void UpdateRankStar (int lv, int scores)
	{
		RankStarDef rankDef = ConfigManager.GetRankConf (lv);
		rankName.text = rankDef.name;

		for (int i = 0; i < maxStar; i ++) {
			GameObject go = starList [i];
			GameObject goBg = starBgList [i];
			if (i < scores) {
				go.SetActive (true);
				goBg.SetActive (true);
				
			} else if (i < rankDef.Star) {
				go.SetActive (false);
				goBg.SetActive (true);
			} else {
				go.SetActive (false);
				goBg.SetActive (false);
			}
		}
	}

	string CheckState(PlayerStatus status){
		return GeneralUtils.CheckState(status);
	}
		
	void UpdateStats (PlayerStatus playerStatus)
	{
		status.text = CheckState (playerStatus);
		// Busy or playing players cannot be picked: the toggle is hidden, and going through
		// IsSelected clears both the field and the toggle.
		if (playerStatus == PlayerStatus.Busy || playerStatus == PlayerStatus.Playing) {
			selectBtn.gameObject.SetActive (false);
			IsSelected=false;
		} else {
			selectBtn.gameObject.SetActive (true);
		}
	}

	void onSelect (bool isOn)
	{
		isSelected = isOn;
	}

	public void Hide ()
	{
		// The listener is removed first, so the deselect below does not call back into onSelect.
		selectBtn.onValueChanged.RemoveListener (onSelect);
		this.gameObject.SetActive (false);
		IsSelected=false;
	}
}
