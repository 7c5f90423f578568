/*
 * Shows a rank result panel in one of two modes. If the module is shown with data, it treats that
 * data as a reward list and shows the reward view. Otherwise it requests the player's detail info
 * over HTTP and shows the rank view with the returned level and score. RankView compares the new
 * level and score with the ones stored in LoginManager to choose a tip text and to decide which
 * stars to animate. It then writes the new values back, so the next comparison starts from them.
 * Each child view closes by dispatching CloseChildPanel on the panel's own EventDispatcher, and
 * the panel destroys itself in response.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;
using System;
using usercmd;

public class RankStarPanel: AppModule
{
	/// <summary>
	/// Event name that child views dispatch on the dispatcher the panel hands them, asking the
	/// whole panel to close.
	/// </summary>
	public static readonly string CloseChildPanel = "RankStarCloseChildPanel";

	private RankView rankView;
	private RankRewardView rankRewardView;
	private EventDispatcher eventDispatcher;
	private bool isCheckSeasonReward = false;

	protected override void OnInit()
	{
		base.OnInit();
		eventDispatcher = new EventDispatcher();
		rankView = transform.FindChild("RankItem").gameObject.AddComponent<RankView>();
		rankRewardView = transform.FindChild("RankReward").gameObject.AddComponent<RankRewardView>();
	}

	protected override void OnShow()
	{
		base.OnShow();
		eventDispatcher.AddEventListener(CloseChildPanel, onHide);
		rankView.Hide();
		rankRewardView.Hide();
		// A non-null module data value selects reward mode and must be a List<ObjNode>.
		isCheckSeasonReward = data != null;
		if(isCheckSeasonReward)
		{
			// The stored level and score go in as both old and new values, so RankView.Show takes
			// the equal branches, finds no stars to animate, and writes the same values back.
			rankRewardView.Show((int)LoginManager.playerRankLv, (int)LoginManager.playerRankScore, eventDispatcher);
			rankRewardView.ShowReward((List<ObjNode>)data);
		}else{
			// The listener is registered before the request is sent and removed again in OnHide.
			HttpManager.AddCmdListener(MsgType.DetailInfo, onGetPlayerDetailInfo);
			GetPlayerDetailInfo();
		}
	}

	void onHide(BaseEvent obj)
	{
		Destroy();
	}
	
	private void GetPlayerDetailInfo()
	{
		WWWForm form = HttpManager.CreateWWWForm(MsgType.DetailInfo);
		form.AddField("u", LoginManager.playerId.ToString());
		HttpManager.Request(form, EnumHTTPHead.Message);
	}
	private void onGetPlayerDetailInfo(BaseEvent obj)
	{
		var e = obj as HttpEvent;
		if (e.HasBody())
		{
			var data = e.GetData<RetDetailInfo>();
			uint lv = data.Level;
			// A level of 0 is raised to 1 before the rank config lookup.
			lv = lv >0 ? lv:1;
			uint score = data.Scores;
			rankView.Show((int)lv, (int)score, eventDispatcher);
		}
	}
	
	protected override void OnHide()
	{
		base.OnHide();
		eventDispatcher.RemoveEventListener(CloseChildPanel, onHide);

		HttpManager.RemoveCmdListener(MsgType.DetailInfo, onGetPlayerDetailInfo);
	}

	protected override void OnDestroy()
	{
		// Calling OnHide here unregisters the dispatcher and HTTP listeners when the panel is
		// destroyed.
		OnHide();
		base.OnDestroy();
	}
}

class RankRewardView: RankView
{
	private List<RankStarRewardView> rankStarRewardViewList;
	/// <summary>
	/// Matches the child objects "Reward/Item (0)" to "Reward/Item (2)".
	/// </summary>
	private readonly int maxRewardCount = 3;

	protected override void Awake()
	{
		base.Awake();
		// The win/lose tip is hidden in reward mode.
		rankTipTxt.gameObject.SetActive(false);

		rankStarRewardViewList = new List<RankStarRewardView>();
		for(int i = 0; i < maxRewardCount; i++)
		{
			var item = transform.FindChild("Reward/Item (" + i + ")").gameObject;
			var rankStarRewardView = item.AddComponent<RankStarRewardView>();
			rankStarRewardViewList.Add(rankStarRewardView);
		}
	}

	public override void Show(int lv, int score, EventDispatcher eventDispatcher)
	{
		base.Show(lv, score, eventDispatcher);
	}

	public void ShowReward(List<ObjNode> Objs)
	{
		for(int i = 0; i < maxRewardCount; i++)
		{
			var rankStarRewardView = rankStarRewardViewList[i];
			// Same as i < Objs.Count: an empty list hides all three slots, and entries beyond the
			// third are ignored.
			if (i <= Objs.Count - 1)
			{
				rankStarRewardView.Show(Objs[i].Id,Objs[i].Num);
			}
			else
			{
				rankStarRewardView.Hide();
			}
		}
	}
}

/// <summary>
/// Draws one rank screen: the rank icon and name, up to five stars, and a timed star animation from
/// the old score to the new one.
/// </summary>
class RankView: MonoBehaviour
{
	protected EventDispatcher eventDispatcher;
	protected GameObject close;
	protected Text rankName;
	protected Text rankTipTxt;

	private List<RankStarView> rankStarViewList;
	private List<GameObject> rankIconList;
	private RectTransform rankViewRect;

	private RankStarDef rankConf;
	/// <summary>
	/// Eleven icons RankIcon0..RankIcon10; rankConf.index is 1-based into them, and index 11 or
	/// more is the top rank, shown with a counter instead of stars.
	/// </summary>
	private readonly int maxRankCount = 11;
	private readonly int maxRankStarCount = 5;
	private readonly string winTips = "恭喜你，段位提升了！";
	private readonly string loseTips = "很遗憾，段位下降了！";
	private readonly string drawTips = "再接再厉！";
	private int score;
	private int lv;

	private int playerRankLv;
	private int playerRankScore;
	/// <summary>
	/// Keeps the score exactly as passed in, because score and playerRankScore may be zeroed to
	/// drive the animation.
	/// </summary>
	private int trueScore;
	private List<RankStarView> needPlayRankStarViewList;

	private GameObject maxRankStar;
	private Text maxRankStarText;

	protected virtual void Awake()
	{
		rankStarViewList = new List<RankStarView>();
		for(int i = 0; i < maxRankStarCount; i++)
		{
			var star = transform.Find("Content/RankStar" + (i + 1)).gameObject;
			var rankStarView = star.AddComponent<RankStarView>();
			rankStarView.index = i + 1;
			rankStarViewList.Add(rankStarView);
		}

		rankTipTxt = transform.Find("RankTipTxt").GetComponent<Text>();
		rankName = transform.Find("RankName").GetComponent<Text>();
		close = transform.Find("CloseBtn").gameObject;

		rankIconList = new List<GameObject>();
		for(int i = 0; i < maxRankCount; i++)
		{
			var rankIcon = transform.Find("Content/RankIcon" + i).gameObject;
			rankIconList.Add(rankIcon);
		}
		rankViewRect = transform.GetComponent<RectTransform>();
		EventTriggerListener.Get(close).onClick = onHide;
		needPlayRankStarViewList = new List<RankStarView>();
		maxRankStar = transform.FindChild("Content/MaxRankStar").gameObject;
		maxRankStarText = maxRankStar.GetComponentInChildren<Text>();
		maxRankStar.SetActive(false);
	}

	/// <summary>
	/// Clears pending star timers so no callback fires after closing, then asks RankStarPanel to
	/// destroy itself.
	/// </summary>
	private void onHide(GameObject go)
	{
		rankViewRect.localScale = new Vector2(1, 1);
		rankViewRect.DOScale(0, 0.1f).SetEase(Ease.Linear);

		SetTimeout.Clear(TweenStar);
		SetTimeout.Clear(TweenNextStar);
		SetTimeout.Clear(RefreshStarView);
		eventDispatcher.DispatchEvent(RankStarPanel.CloseChildPanel, null);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
		SetTimeout.Clear(TweenStar);
		SetTimeout.Clear(TweenNextStar);
		SetTimeout.Clear(RefreshStarView);
	}

	public virtual void Show(int lv, int score, EventDispatcher eventDispatcher)
	{
		gameObject.SetActive(true);
		playerRankLv = (int)LoginManager.playerRankLv;
		playerRankScore = (int)LoginManager.playerRankScore;
		this.eventDispatcher = eventDispatcher;
		trueScore = score;
		this.score = score;
		this.lv = lv;
		// Level decides first, and score only breaks a tie: old lv 3 score 2 against new lv 3
		// score 4 gives the win tip.
		if (lv > playerRankLv)
		{
			rankTipTxt.text = winTips;
		}
		else if (lv < playerRankLv)
		{
			rankTipTxt.text = loseTips;
		}
		else
		{
			if (playerRankScore < score)
			{
				rankTipTxt.text = winTips;
			}
			else if (playerRankScore > score)
			{
				rankTipTxt.text = loseTips;
			}
			else
			{
				rankTipTxt.text = drawTips;
			}
		}

		// On a level change the animation runs across the whole bar. Going up, the old score
		// counts as 0, so old lv 2 score 3 to new lv 3 score 2 lights stars 1 and 2. Going down,
		// the new score counts as 0, so the stars fall from the old score down to 1.
		if (playerRankLv < lv)
		{
			playerRankScore = 0;
		}
		else if (playerRankLv > lv)
		{
			this.score = 0;
		}

		rankViewRect.localScale = new Vector2(0.3f, 0.3f);
		rankViewRect.DOScale(1, 0.5f).SetEase(Ease.OutBounce);

		// The icon, the name and the number of used star slots (rankConf.Star) all come from the
		// new level.
		rankConf = ConfigManager.GetRankConf(lv);
		for(int i = 0; i < rankIconList.Count; i++)
		{
			var rankIcon = rankIconList[i];
			rankIcon.SetActive(false);
		}
		rankIconList[rankConf.index - 1].SetActive(true);
		rankName.text = rankConf.name;

		// Top rank: the star slots are hidden and one icon shows "x " plus the real score.
		if (rankConf.index >= maxRankCount)
		{
			for(int i = 0; i < rankStarViewList.Count; i++)
			{
				var rankStarView = rankStarViewList[i];
				rankStarView.Hide();
			}
			maxRankStar.SetActive(true);
			maxRankStarText.text = "x " + trueScore;

		}else{
			for(int i = 0; i < rankStarViewList.Count; i++)
			{
				var rankStarView = rankStarViewList[i];
				if(rankConf.Star >= (i + 1))
				{
					// Stars up to the baseline score start in the Show(false) state and the rest
					// in Show(true); slots beyond rankConf.Star are hidden.
					if(playerRankScore >= i + 1)
					{
						rankStarView.Show(false);
					}else
					{
						rankStarView.Show(true);
					}
				}else
				{
					rankStarView.Hide();
				}
			}

			// Delayed by 0.8 so the 0.5 s bounce-in scale can play first.
			SetTimeout.Start(TweenStar, 0.8f, true);
			maxRankStar.SetActive(false);
		}
		
		// score here is the parameter, not the possibly zeroed field, so the real new score is
		// stored.
		LoginManager.playerRankLv = (uint)lv;
		LoginManager.playerRankScore = (uint)score;
	}

	/// <summary>
	/// Collects the star slots between the baseline and the new score. Old 1 and new 4 give stars
	/// 2, 3 and 4. Going down, old 4 and new 1 give 2, 3 and 4 reversed, so the highest star drops
	/// first.
	/// </summary>
	private void TweenStar()
	{
		needPlayRankStarViewList.Clear();
		for(int i = 0; i < rankStarViewList.Count; i++)
		{
			var rankStarView = rankStarViewList[i];
			if(rankConf.Star >= (i + 1))
			{
				if(playerRankScore < score)
				{
					if(playerRankScore < (i + 1) && score >= (i + 1))
					{
						needPlayRankStarViewList.Add(rankStarView);
					}
				}else if(playerRankScore > score)
				{
					if (playerRankScore >= (i + 1) && (i + 1) > score)
					{
						needPlayRankStarViewList.Add(rankStarView);
					}
				}
			}
		}
		if (playerRankScore > score)
		{
			needPlayRankStarViewList.Reverse();
		}
		TweenNextStar();
	}

	/// <summary>
	/// Animates one queued star per call and reschedules itself every 0.3. An empty queue goes
	/// straight to RefreshStarView after 0.4.
	/// </summary>
	private void TweenNextStar()
	{
		var isLevelUp= playerRankScore < score;
		if(needPlayRankStarViewList.Count > 0)
		{
			var rankStarView = needPlayRankStarViewList[0];
			needPlayRankStarViewList.RemoveAt(0);
			if(isLevelUp)
			{
				rankStarView.LevelUp();
			}else
			{
				rankStarView.LevelDown();
			}
		}

		if(needPlayRankStarViewList.Count > 0)
		{
			SetTimeout.Start(TweenNextStar, 0.3f, true);
		}else
		{
			SetTimeout.Start(RefreshStarView, 0.4f, true);
		}
	}

	private void RefreshStarView()
	{
		// After a level change the animation ran from a zeroed baseline, so the stars are redrawn
		// from trueScore. For example, old lv 3 to new lv 2 score 4 first drops stars 2 and 1,
		// then shows stars 1 to 4 as filled.
		if (playerRankLv != lv)
		{
			for(int i = 0; i < rankStarViewList.Count; i++)
			{
				var rankStarView = rankStarViewList[i];
				if(rankConf.Star >= (i + 1))
				{
					if(trueScore >= i + 1)
					{
						rankStarView.Show(false);
					}else
					{
						rankStarView.Show(true);
					}
				}else
				{
					rankStarView.Hide();
				}
			}
		}
	}
}
