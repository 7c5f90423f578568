/*
 * Drives the shop with one account, shopper, which the constructor creates afresh for each test.
 * Tests set shopper's balances and Skins (skin id mapped to its worn flag) before Open. Open
 * boots, logs in, opens the shop and waits until the screen shows the server's balance and pocket.
 * Later server changes are made under server.Sync, and the screen is read by path through Shown,
 * Tabs and Text.
 */
using System.Collections.Generic;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameRun;

/// <summary>
/// The shop (jobs 11-12): BtnShop opens ShopUI; tabs, items and pane buttons are clicked by path,
/// the server stand-in runs in-process on loopback ports.
/// </summary>
public class ShopTests : GameTest
{
	readonly Player shopper;
	const string Shop = "UIRoot/ShopUI/";
	const string Content = Shop + "mainPanel/Scroll View/Viewport/Content/";
	const string Pane = Shop + "shopItemPanel/";

	public ShopTests()
	{
		shopper = server.AddAccount("shopper", "pw");
		shopper.SignDates.Add(server.Now.Date);	// no sign-in screen over the shop
		SavedAccount(persist, shopper.Account, "pw");
	}

	[Fact]
	public void OpenShowsTheHatTabTheBalancesAndThePocketAndEachTabItsItems()
	{
		shopper.MushRoom = 7; shopper.JiangGuo = 120;
		// 10102 is the worn skin, and the other two are owned but not worn.
		shopper.Skins[10102] = true; shopper.Skins[10101] = false; shopper.Skins[10201] = false;
		Open();
		Assert.Equal(new[] { "帽子", "背饰", "光环" }, new[] { Text(Tab(0)), Text(Tab(1)), Text(Tab(2)) });
		Assert.Null(EngineHost.Find(Tab(3)));
		Assert.True(Tabs(true, false, false));
		Assert.Equal("7", Text(Shop + "mushroom"));
		Assert.Equal("120", Text(Shop + "cherry"));
		Assert.Equal(new[] { "魔法帽" }, Shown("inShop"));
		Assert.Equal(new[] { "皇冠", "草帽" }, Shown("inPocket"));
		Assert.True(Active(Content + "inPocket/item wrapper(Clone)[0]/Item/worn"));
		Assert.False(Active(Content + "inPocket/item wrapper(Clone)[1]/Item/worn"));

		Assert.True(EngineHost.Toggle(Tab(1), true));
		Assert.True(Tabs(false, true, false));
		Assert.Equal(new[] { "背包" }, Shown("inShop"));
		Assert.Equal(new[] { "小翅膀" }, Shown("inPocket"));
		// The tab that is on stays on: the tabs are one group.
		Assert.True(EngineHost.Click(Tab(1)));
		Assert.True(Tabs(false, true, false));
		Assert.True(EngineHost.Toggle(Tab(2), true));
		Assert.Equal(new[] { "火焰光环", "星星光环" }, Shown("inShop"));
		Assert.Empty(Shown("inPocket"));
	}

	[Fact]
	public void BuyTakesThePriceAndWearsTheItemInThePocketAndPreviewsIt()
	{
		shopper.MushRoom = 60;
		shopper.Skins[10101] = true;
		Open();
		Assert.True(EngineHost.Click(Content + "inShop/item wrapper(Clone)[0]"));
		Assert.Equal("皇冠", Text(Pane + "name"));
		Assert.Equal("50", Text(Pane + "price"));
		Assert.True(EngineHost.Click(Pane + "buyBtn"));
		// Buying takes 50 of the 60 mushrooms, which leaves 10 both on screen and on the server.
		Assert.True(Until(() => Text(Shop + "mushroom") == "10"));
		Assert.Equal(10u, shopper.MushRoom);
		// The bought 10102 becomes the worn skin, and 10101 loses its mark.
		Assert.Equal(new Dictionary<uint, bool> { { 10101, false }, { 10102, true } }, shopper.Skins);
		Assert.Equal(new[] { "草帽", "皇冠" }, Shown("inPocket"));
		Assert.True(Active(Content + "inPocket/item wrapper(Clone)[1]/Item/worn"));
		Assert.False(Active(Content + "inPocket/item wrapper(Clone)[0]/Item/worn"));
		Assert.True(Active(Shop + "showItemPanel") && Text(Shop + "showItemPanel/name") == "皇冠");
		Assert.True(Active(Pane + "unuseBtn") && !Active(Pane + "buyBtn"));

		// The preview goes after 5 s; the mask 0.3 s after the last pane closes.
		EngineHost.RunUntil(() => false, 5 * 30 + 5);
		Assert.False(Active(Shop + "showItemPanel"));
		Assert.True(Active(Shop + "theMask"));
		Assert.True(EngineHost.Click(Pane + "closeBtn"));
		// Five ticks after closeBtn the mask is still up, and it must be gone within ten more,
		// which brackets its delay.
		EngineHost.RunUntil(() => false, 5);
		Assert.True(Active(Shop + "theMask"));
		Assert.True(EngineHost.RunUntil(() => !Active(Shop + "theMask"), 10));
	}

	[Fact]
	public void BuyRefusalsShowTheMessagePaneOrTheirPopups()
	{
		shopper.JiangGuo = 50;
		Open();
		Assert.True(EngineHost.Click(Content + "inShop/item wrapper(Clone)[0]"));
		Assert.Equal("草帽", Text(Pane + "name"));
		Assert.True(EngineHost.Click(Pane + "buyBtn"));
		Assert.True(Until(() => Active(Shop + "shopMessage")));
		// The first refusal comes as the message pane, whose text starts with the name of item
		// 2002 in ItemConf.
		Assert.StartsWith(ItemConf.itemDic[2002].name, Text(Shop + "shopMessage/msg"));
		Assert.True(EngineHost.Click(Shop + "shopMessage/okBtn"));
		Assert.False(Active(Shop + "shopMessage"));

		// Owned on the server since the list came: refused, nothing taken.
		lock (server.Sync) shopper.Skins[10101] = false;
		// The client still lists 10101 for sale, so only the server's refusal stops the purchase;
		// the popup comes and 50 stays on both sides.
		Assert.True(EngineHost.Click(Pane + "buyBtn"));
		Assert.True(Until(() => Shows("不能重复购买")));
		Assert.Equal(50u, shopper.JiangGuo);
		Assert.Equal("50", Text(Shop + "cherry"));

		// An id with no shop entry gets the network-error popup and adds nothing to Skins.
		ShopUI.Instance.requestBuySkin(99999);
		Assert.True(Until(() => Shows("网络错误")));
		Assert.Single(shopper.Skins);
	}

	[Fact]
	public void UseAndUnuseMoveTheWornMarkOnTheServerToOneSkinPerKind()
	{
		shopper.Skins[10101] = true; shopper.Skins[10102] = false; shopper.Skins[10201] = true;
		Open();
		string crown = Content + "inPocket/item wrapper(Clone)[1]/";
		Assert.True(EngineHost.Click(crown));
		Assert.Equal("皇冠", Text(Pane + "name"));
		Assert.True(EngineHost.Click(Pane + "useBtn"));
		Assert.True(Until(() => Active(crown + "Item/worn")));
		Assert.False(Active(Content + "inPocket/item wrapper(Clone)[0]/Item/worn"));
		// Only one skin per kind is worn: using 10102 clears 10101, while 10201, of another kind,
		// stays worn.
		Assert.Equal(new Dictionary<uint, bool> { { 10101, false }, { 10102, true }, { 10201, true } }, shopper.Skins);

		Assert.True(EngineHost.Click(Pane + "unuseBtn"));
		Assert.True(Until(() => !Active(crown + "Item/worn")));
		Assert.Equal(new Dictionary<uint, bool> { { 10101, false }, { 10102, false }, { 10201, true } }, shopper.Skins);
		Assert.True(Active(Pane + "useBtn"));
	}

	[Fact]
	public void AReplyWithNoBodyPopsANetworkError()
	{
		shopper.Skins[10101] = false;
		Open();
		Assert.True(EngineHost.Click(Content + "inPocket/item wrapper(Clone)[0]"));
		// Emptying Skins after the pane opened makes the use request fail on the server side, and
		// the client shows the network-error popup.
		lock (server.Sync) shopper.Skins.Clear();
		Assert.True(EngineHost.Click(Pane + "useBtn"));
		Assert.True(Until(() => Shows("网络错误")));
	}

	[Fact]
	public void TheCherryPlusOpensTheRulesPane()
	{
		Open();
		Assert.True(EngineHost.Click(Shop + "cherry/showCherryRuleBtn"));
		Assert.True(Active(Shop + "rules"));
		Assert.Equal(RulesConfig.get("rule_of_cherry"), Text(Shop + "rules/content"));
		// NotEmpty keeps the equality above from passing with two empty texts.
		Assert.NotEmpty(Text(Shop + "rules/content"));
		Assert.True(EngineHost.Click(Shop + "rules/closeBtn"));
		Assert.False(Active(Shop + "rules"));
	}

	[Fact]
	public void ShareAndTheMushroomPlusAskForTheSharePanel()
	{
		int shown = 0;
		Open();
		ModuleManager.AddEventListener("show", e => shown += (ModuleType)e.EventObj == ModuleType.SHARE_PANEL ? 1 : 0);
		Assert.True(EngineHost.Click(Shop + "shareBtn"));
		Assert.True(EngineHost.Click(Shop + "mushroom/showSharePanelBtn"));
		// Each click counts once, either as a show event for SHARE_PANEL or as a log line
		// beginning "the screen SHARE_PANEL is not", so two clicks must sum to 2.
		Assert.Equal(2, shown + Count("the screen SHARE_PANEL is not"));
	}

	[Fact]
	public void BackHidesTheShopAndBtnShopReopensItWithFreshData()
	{
		shopper.MushRoom = 3;
		Open();
		Assert.True(EngineHost.Click(Shop + "mainPanel/backBtn"));
		Assert.False(Active("UIRoot/ShopUI"));
		// The server is changed under its lock while the shop is hidden, so reopening must fetch
		// again and show 99 with 10103 now in the pocket.
		lock (server.Sync) { shopper.MushRoom = 99; shopper.Skins[10103] = false; }
		Assert.True(EngineHost.Click("UIRoot/LoginPanel/ModeUI/BtnShop"));
		Assert.True(Until(() => Text(Shop + "mushroom") == "99"));
		Assert.Equal(new[] { "魔法帽" }, Shown("inPocket"));
	}

	/// <summary>Boots, logs in and opens the shop from the lobby; waits for the server's list.</summary>
	void Open()
	{
		NewRun(persist, server);
		// Waits for the lobby button and for a logged line containing 奖励: before clicking.
		Assert.True(Until(() => EngineHost.Find("UIRoot/LoginPanel/ModeUI/BtnShop") != null && Count("奖励:") > 0));
		Assert.True(EngineHost.Click("UIRoot/LoginPanel/ModeUI/BtnShop"));
		// The shop is ready when its mushroom label matches the server and the pocket holds as
		// many items as shopper has skins of kind 101.
		Assert.True(Until(() => Text(Shop + "mushroom") == shopper.MushRoom.ToString() && Shown("inPocket").Count == PocketOnTab()));
	}

	int PocketOnTab()
	{
		// Counts shopper's skins whose ShopItemConfig kind is 101. The shop opens on the first
		// tab, so Open compares this count with that tab's pocket.
		return new List<uint>(shopper.Skins.Keys).FindAll(id => ShopItemConfig.GetDef((int)id).kind == 101).Count;
	}

	static string Tab(int n)
	{
		return Shop + "mainPanel/pagePanel/decoration(Clone)[" + n + "]";
	}

	static bool Tabs(params bool[] on)
	{
		for (int i = 0; i < on.Length; i++)
		{
			// Checks only as many tabs as values given; for example, Tabs(false, true, false)
			// checks the first three.
			if (EngineHost.Find(Tab(i)).GetComponent<Toggle>().isOn != on[i]) return false;
		}
		return true;
	}

	/// <summary>The names of the items that show in a container (inShop or inPocket).</summary>
	static List<string> Shown(string box)
	{
		List<string> names = new List<string>();
		foreach (Transform item in EngineHost.Find(Content + box).transform)
		{
			if (item.gameObject.activeSelf) names.Add(item.Find("Item/name").GetComponent<Text>().text);
		}
		return names;
	}

	int Count(string text)
	{
		// Split yields one more piece than the number of matches: two matches give three pieces,
		// so the count is 2.
		lock (log) return log.ToString().Split(text).Length - 1;
	}
}
