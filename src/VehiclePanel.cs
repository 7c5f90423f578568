using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using usercmd;

/// <summary>
/// The vehicle screen. It hosts the carousel (Vehicle), one vehicle's star levels (VehicleShower)
/// and the notice, and its statics let the views open each other. OnShow asks the server for the
/// player's vehicles; the reply builds one VehicleModel per vehicle of Vehicle.xml.
/// </summary>
public class VehiclePanel : AppModule
{
    public static event Action<bool> onHideChildViewHandler;
    private static VehiclePanel _instance;

    private Vehicle _vehicle;
    private VehicleShower _shower;
    private GameObject _notice;
    private Text _noticeText;

    protected override void OnInit()
    {
        _instance = this;
        // The prefab is missing: its dot groups would each hold a ToggleGroup, so one dot is on.
        transform.FindChild("Vehicle/DotGroup").gameObject.AddComponent<ToggleGroup>();
        transform.FindChild("VehicleShower/DotGroup").gameObject.AddComponent<ToggleGroup>();
        _vehicle = transform.FindChild("Vehicle").gameObject.AddComponent<Vehicle>();
        _shower = transform.FindChild("VehicleShower").gameObject.AddComponent<VehicleShower>();
        _shower.gameObject.SetActive(false);

        _notice = transform.FindChild("Notice").gameObject;
        _noticeText = _notice.transform.FindChild("Text").GetComponent<Text>();
        _notice.transform.FindChild("CloseBtn").GetComponent<Button>().onClick.AddListener(OnCloseNotice);
        _notice.SetActive(false);

        transform.FindChild("CloseBtn").GetComponent<Button>().onClick.AddListener(OnClose);
    }

    protected override void OnShow()
    {
        base.OnShow();
        HttpManager.AddCmdListener(MsgType.VehicleList, OnVehicleList);
        HttpManager.Request(HttpManager.CreateWWWForm(MsgType.VehicleList), EnumHTTPHead.Message);
    }

    private void OnVehicleList(BaseEvent evt)
    {
        HttpManager.RemoveCmdListener(MsgType.VehicleList, OnVehicleList);
        HttpEvent httpEvent = evt as HttpEvent;
        List<RetVehicleList.VehicleInfo> infos = httpEvent.HasBody() ? httpEvent.GetData<RetVehicleList>().Vehicles : new List<RetVehicleList.VehicleInfo>();
        List<VehicleModel> list = new List<VehicleModel>();
        foreach (VehicleDef def in VehicleConfig.vehicleDic.Values)
        {
            VehicleModel model = new VehicleModel(def.id);
            RetVehicleList.VehicleInfo info = infos.Find(i => i.Id == def.id);
            if (info != null)
            {
                model.lv.Value = (int)info.Lv;
                model.isHave.Value = info.Lv > 0;
                model.isUsing.Value = info.IsUsing;
                model.progress.Value = info.Progress;
            }
            list.Add(model);
        }
        _vehicle.Show(list);
    }

    private void OnClose()
    {
        // Pairs the carousel's Show(list): its listeners on the balances and the panels go.
        _vehicle.Hide();
        ModuleManager.DispatchEvent("hide", ModuleType.VEHICLE_PANEL);
        Destroy();
    }

    private void OnCloseNotice()
    {
        _notice.SetActive(false);
        FireHideChildViewHandler(false);
    }

    public static void FireHideChildViewHandler(bool isHideByMakerSuccess)
    {
        if (onHideChildViewHandler != null)
        {
            onHideChildViewHandler(isHideByMakerSuccess);
        }
    }

    public static void FireShowAvatarHandler(int id)
    {
        _instance._shower.Show(id);
    }

    public static void FireShowNoticeHandler()
    {
        _instance._noticeText.text = VehicleConfig.vehicleDesc;
        _instance._notice.SetActive(true);
    }

    public static void FireShowMakerHandler(VehicleModel model)
    {
        // No craft or star-up view, message or data is in this program: the avatar comes back at once.
        Debug.Log("VehiclePanel: the maker view of vehicle " + model.id + " is not part of this program");
        FireHideChildViewHandler(false);
    }
}
