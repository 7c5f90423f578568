/*
 * Unity component that shows one row of a global leaderboard. Init finds the widgets under the
 * "playerCard" child and attaches star views and a profile helper to them. showRankCard then fills
 * those widgets from a GlobalRankCardData. Game-rank data shows two star views and blanks both
 * text columns; other data shows either fan counts or score and animal. When NotSelf is true, the
 * follow toggle calls GlobalRankUI.requestFollow, and on success updates the counters on the
 * shared data object before refreshFollowState redraws the button.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GlobalRankCard : MonoBehaviour
{
	public GlobalRankCardData _data;
	
	private bool notSelf = true;

	public bool NotSelf {
		get	{ return notSelf; }
		set	{ notSelf = value;}
	}
	private Transform  playerCard ;
	private Text rankText ;
	private Image headIcon ;
	private Image friendType;
	private Text playerName;
	private Text score_or_incFans;
	private Text animal_or_fans;
	private Toggle followToggle;
	private Text followText;
	private ShowPlayerProfileUtil showPlayerProfileUtil;
	private GeneralRankStarView generalRankStarView;
	private GeneralRankStarView totalGeneralRankStarView;

	/// <summary>
	/// Run once before showRankCard, after NotSelf is set; the follow button is only wired when
	/// NotSelf is true.
	/// </summary>
	public void Init ()
	{
		playerCard = transform.FindChild ("playerCard");
		generalRankStarView = playerCard.FindChild ("Rank").gameObject.AddComponent<GeneralRankStarView> ();
		totalGeneralRankStarView = playerCard.FindChild ("TotalRank").gameObject.AddComponent<GeneralRankStarView> ();
		rankText = playerCard.FindChild ("rankText").GetComponent<Text>();
		headIcon = playerCard.FindChild ("headIcon").GetComponent<Image>();
		showPlayerProfileUtil = headIcon.gameObject.AddComponent<ShowPlayerProfileUtil> ();
		friendType = playerCard.FindChild ("headIcon/friendType").GetComponent<Image> ();
		playerName = playerCard.FindChild ("playerName").GetComponent<Text>();
		score_or_incFans = playerCard.FindChild ("score_or_incFans").GetComponent<Text>();
		animal_or_fans = playerCard.FindChild ("animal_or_fans").GetComponent<Text>();
		if (NotSelf) {
			followToggle = playerCard.FindChild ("followBtn").GetComponent<Toggle> ();
			followText = playerCard.FindChild ("followBtn").GetComponentInChildren<Text> ();
			// The handler reads _data at click time, so it acts on whichever data showRankCard set
			// last. Clicking a card that is already followed only redraws the button.
			EventTriggerListener.Get (followToggle.gameObject).onClick = delegate {
				GlobalRankCardData cardData = this._data;
				if (cardData.isFollowed) {
					this.refreshFollowState ();
				} else {
					// On success the captured data is marked followed and both fan counts rise by
					// one (incFans 4 becomes 5). On failure the button is only redrawn, which puts
					// the toggle back to its prior state.
					GlobalRankUI.requestFollow (cardData.id, cardData.userName, delegate {
						cardData.isFollowed = true;
						cardData.incFans++;
						cardData.totalFans++;
						this.refreshFollowState ();
					}, this.refreshFollowState);
				}
			};
		}
		// Sets z to 0 so the card sits in the plane of its parent.
		transform.localPosition = new Vector3 (transform.localPosition.x , transform.localPosition.y , 0);
	}



	/// <summary>
	/// Leaves the head icon unchanged when the loaded object is null, is not a GameObject, or its
	/// SpriteRenderer has no sprite.
	/// </summary>
	void onLoadResource (object obj)
	{
		if (obj == null)
			return;
		GameObject iconsGo = obj as GameObject;

		if (iconsGo == null)
			return;


		SpriteRenderer spr = iconsGo.GetComponent<SpriteRenderer> ();

		Sprite icon = spr.sprite;

		if (icon == null)
			return;
		headIcon.sprite=icon;
	}

	public void Hide ()
	{
		gameObject.SetActive (false);		
	}

	public void showRankCard (int rank, GlobalRankCardData data)
	{
		gameObject.SetActive (true);
		_data = data;
		showPlayerProfileUtil.Id = _data.id;
		rankText.text = rank.ToString ();

		ResourceManager.GetResource (AssetPathUtil.GetUI ("HeadIcons/" + data.avatar), onLoadResource, false);			

		playerName.text = data.userName;

		if (_data.isGameRankData == true) {
			generalRankStarView.Show ((int)_data.currentRankLv, (int)_data.currentRankScore);
			totalGeneralRankStarView.Show ((int)_data.totalRankLv, (int)_data.totalRankScore);
			score_or_incFans.text = string.Empty;
			animal_or_fans.text = string.Empty;
		} else {
			if (data.isFans) {
				score_or_incFans.text = data.incFans.ToString ();
				animal_or_fans.text = data.totalFans.ToString ();
			} else {
				score_or_incFans.text = data.score.ToString ();
				animal_or_fans.text = data.animal;
			}
			
			generalRankStarView.Hide();
			totalGeneralRankStarView.Hide();
		}
		if (NotSelf) {
			refreshFollowState ();
		}

		// Ranks below 1 show the off-list label in place of the number. Non-fan, non-game rows
		// then also show "--" in both columns, while fan rows keep their counts.
		if (rank < 1)
		{
			rankText.text = "榜外";
			if(_data.isGameRankData == true)
			{
				score_or_incFans.text = string.Empty;
				animal_or_fans.text = string.Empty;
				
			}
			else if (!data.isFans) 
			{
				score_or_incFans.text = "--";
				animal_or_fans.text = "--";
			}

		}

		// Ranks above 100 get the same label, so rank 150 shows it too, but its values stay.
		if (rank > 100) {
			rankText.text = "榜外";
		}
	}

	public void refreshFollowState ()
	{
		// On the player's own card the follow toggle is hidden.
		if (_data.id == LoginManager.playerId) {
			followToggle.gameObject.SetActive (false);
			return;
		} else {
			followToggle.gameObject.SetActive (true);
			if (_data.isFollowed) {
                // isOn is the inverse of isFollowed: on means the player can still follow.
                followToggle.isOn = false;
				followText.text = "已关注";
			} else {
                followToggle.isOn = true;
				followText.text = "+关注";
			}
			// Fan rows rewrite their counts here so that a successful follow shows the incremented
			// values.
			if (_data.isFans) {
				score_or_incFans.text = _data.incFans.ToString ();
				animal_or_fans.text = _data.totalFans.ToString ();
			}
			
		} 
	}
}
