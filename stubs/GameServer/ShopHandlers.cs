// The server stand-in's skin shop (ShopUI): the balances, the skins a player owns and which are worn.
// Prices and kinds come from ShopItemConfig (shop.xml). See Server.cs.
using System.Collections.Generic;
using Protocol.Bussiness;
using usercmd;

namespace GameServer
{
	public partial class Player
	{
		public Dictionary<uint, bool> Skins = new Dictionary<uint, bool>();	// owned skin -> worn
	}

	public partial class Server
	{
		// The shop's BuySkin results, as ShopUI reads them.
		public const uint BuyOk = 0, BuyNoItem = 1, BuyNoMoney = 2, BuyOwned = 3;

		[Http(MsgType.SkinShopList)]
		byte[] SkinShopList(HttpCall call)
		{
			Player p = call.Player;
			if (p == null) return Error(LoginServerErrorCode.ErrorCodeNotExist);
			RetSkinShopList msg = new RetSkinShopList();
			msg.Mushroom = p.MushRoom;
			msg.SFruit = p.JiangGuo;
			foreach (KeyValuePair<uint, bool> skin in p.Skins)
			{
				msg.skins.Add(new BuyedSkin { itemid = skin.Key, state = skin.Value });
			}
			return Reply(call, msg);
		}

		/// <summary>Takes the price in the item's money; the bought skin is worn.</summary>
		[Http(MsgType.BuySkin)]
		byte[] BuySkin(HttpCall call)
		{
			Player p = call.Player;
			if (p == null) return Error(LoginServerErrorCode.ErrorCodeNotExist);
			uint id;
			uint.TryParse(call.Form["id"], out id);
			RetBuySkin msg = new RetBuySkin();
			msg.itemid = id;
			ShopItemDef def = ShopDef(id);
			uint price = def == null ? 0 : (uint)def.cost_money_num;
			if (def == null) msg.ret = BuyNoItem;
			else if (p.Skins.ContainsKey(id)) msg.ret = BuyOwned;
			else if ((def.cost_money_id == 2001 ? p.MushRoom : p.JiangGuo) < price) msg.ret = BuyNoMoney;
			else
			{
				if (def.cost_money_id == 2001) p.MushRoom -= price;
				else p.JiangGuo -= price;
				p.Skins[id] = false;
				Wear(p, id);
				msg.ret = BuyOk;
			}
			return Reply(call, msg);
		}

		[Http(MsgType.UseSkin)]
		byte[] UseSkin(HttpCall call)
		{
			return SkinState(call, true);
		}

		[Http(MsgType.UnuseSkin)]
		byte[] UnuseSkin(HttpCall call)
		{
			return SkinState(call, false);
		}

		byte[] SkinState(HttpCall call, bool worn)
		{
			Player p = call.Player;
			uint id;
			uint.TryParse(call.Form["id"], out id);
			if (p == null || !p.Skins.ContainsKey(id)) return Error(LoginServerErrorCode.ErrorCodeNotExist);
			if (worn) Wear(p, id);
			else p.Skins[id] = false;
			RetSkinState msg = new RetSkinState();
			msg.itemid = id;
			msg.state = p.Skins[id];
			return Reply(call, msg);
		}

		/// <summary>Wears the skin and takes off the player's other skins of its kind.</summary>
		static void Wear(Player p, uint id)
		{
			int kind = ShopDef(id).kind;
			foreach (uint other in new List<uint>(p.Skins.Keys))
			{
				ShopItemDef def = ShopDef(other);
				if (def != null && def.kind == kind) p.Skins[other] = other == id;
			}
		}

		// shop.xml is read only when nothing has: in the tests the client's defs, which hold its item objects, are these.
		static ShopItemDef ShopDef(uint id)
		{
			if (ShopItemConfig._itemDict.Count == 0) ShopItemConfig.Parse(ConfigNode("shop.xml"));
			return ShopItemConfig.GetDef((int)id);
		}
	}
}
