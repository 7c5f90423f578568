// The server stand-in's answers to the vehicle screen: the player's vehicles (VehicleList) and
// riding one (EquOnOff), from the player's vehicle state below. See Server.cs.
using System.Collections.Generic;
using System.Xml;
using Protocol.Bussiness;
using usercmd;

namespace GameServer
{
	public partial class Player
	{
		public Dictionary<int, uint> VehicleLevels = new Dictionary<int, uint> { { 1, 1 } };	// star level by vehicle id; absent: not owned
		public Dictionary<int, uint> VehicleProgress = new Dictionary<int, uint>();	// collection progress in percent by vehicle id
		public int RiddenVehicle;	// the vehicle the player rides (0: none)
	}

	public partial class Server
	{
		public const uint VehicleNotOwned = 3, VehicleRidden = 4;	// EquOnOff's answers besides 0

		/// <summary>Every vehicle of Vehicle.xml with the player's star level, progress and riding.</summary>
		[Http(MsgType.VehicleList)]
		byte[] VehicleList(HttpCall call)
		{
			Player p = call.Player;
			if (p == null) return Error(LoginServerErrorCode.ErrorCodeNotExist);
			XmlDocument doc = new XmlDocument();
			doc.Load(DataFile("Vehicle.xml"));
			RetVehicleList msg = new RetVehicleList();
			foreach (XmlNode node in doc.SelectNodes("config/vehicle"))
			{
				int id = int.Parse(node.Attributes["id"].Value);
				RetVehicleList.VehicleInfo info = new RetVehicleList.VehicleInfo();
				info.Id = (uint)id;
				uint value;
				if (p.VehicleLevels.TryGetValue(id, out value)) info.Lv = value;
				if (p.VehicleProgress.TryGetValue(id, out value)) info.Progress = value;
				info.IsUsing = p.RiddenVehicle == id;
				msg.Vehicles.Add(info);
			}
			return Reply(call, msg);
		}

		/// <summary>flag "0" rides the vehicle, "1" stops riding it.</summary>
		[Http(MsgType.EquOnOff)]
		byte[] EquOnOff(HttpCall call)
		{
			Player p = call.Player;
			if (p == null) return Error(LoginServerErrorCode.ErrorCodeNotExist);
			int id;
			int.TryParse(call.Form["id"], out id);
			RetMsgEquOnOff msg = new RetMsgEquOnOff();
			if (!p.VehicleLevels.ContainsKey(id)) msg.Ret = VehicleNotOwned;
			else if (call.Form["flag"] == "0")
			{
				if (p.RiddenVehicle == id) msg.Ret = VehicleRidden;
				else p.RiddenVehicle = id;
			}
			else if (p.RiddenVehicle == id) p.RiddenVehicle = 0;
			return Reply(call, msg);
		}
	}
}
