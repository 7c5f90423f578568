using UnityEngine;
using usercmd;

/// <summary>
/// The battle's HUD under UIRoot, made by StageManager for each battle: it logs in to the room,
/// turns the room's scenes into MyInfo and every player's creature (PetManager), and holds the
/// dive button, the air and water bars, the lives (survival maps), the joystick, whose drags
/// move one's own ball, and the result panel shown when the room ends the match.
/// </summary>
public class BattleUI : MonoBehaviour
{
    public static UIBarWater AirBar;
    public static UIBarWater WaterBar;

    private UIDiveInWater _dive;
    private bool _diveShown;
    private BattleLifeUI _lifeUI;
    private BELVANOJoyStick _joyStick;
    private BattleResultUI _resultUI;

    void Awake()
    {
        _dive = new UIDiveInWater(transform.FindChild("DiveBtn").gameObject);
        _dive.Online();
        AirBar = new UIBarWater("气条");
        AirBar.Online(transform.FindChild("AirBar").gameObject);
        AirBar.Hide();
        WaterBar = new UIBarWater("水条");
        WaterBar.Online(transform.FindChild("WaterBar").gameObject);
        WaterBar.Show();
        if (SingletonBase<BattleModel>.Instance.mapType == MapType.SPACE_SURVIVAL)
        {
            _lifeUI = transform.FindChild("LifeUI").gameObject.AddComponent<BattleLifeUI>();
        }
        _joyStick = transform.FindChild("Joystick").gameObject.AddComponent<BELVANOJoyStick>();
        _joyStick.Online();
        _joyStick.Drag.AddListener(OnDrag);
        _resultUI = transform.FindChild("BattleResultUI").gameObject.AddComponent<BattleResultUI>();

        ReqTeamLogin req = new ReqTeamLogin();
        req.Key = LoginManager.roomServerKey;
        req.Name = LoginManager.Name;
        SocketManager.Send(MsgTypeCmd.Login, req);
    }

    void Update()
    {
        PetManager.Update();
        _dive.Update();
        if (PetManager.hero != null)
        {
            _dive.ChangeAnimal(PetManager.hero.Info.animalid);
            if (!_diveShown)
            {
                _diveShown = true;
                _dive.Show();
            }
        }
    }

    void OnEnable()
    {
        SocketManager.AddCmdListener<MsgS2CScene>(MsgTypeCmd.Scene, OnScene);
        SocketManager.AddCmdListener<MsgEndRoom>(MsgTypeCmd.EndRoom, OnEndRoom);
    }

    /// <summary>A battle that ends hears no more scenes, even before it is gone.</summary>
    void OnDisable()
    {
        SocketManager.RemoveCmdListener(MsgTypeCmd.Scene, OnScene);
        SocketManager.RemoveCmdListener(MsgTypeCmd.EndRoom, OnEndRoom);
    }

    void OnDestroy()
    {
        _dive.Offline();
    }

    private void OnScene(object obj)
    {
        MsgS2CScene scene = obj as MsgS2CScene;
        BattleModel model = SingletonBase<BattleModel>.Instance;
        model.players = scene.players;
        model.MyInfo = scene.players.Find(p => p.Id == model.myID);
        PetManager.UpdateScene(scene);
        if (_lifeUI != null && model.MyInfo != null)
        {
            _lifeUI.SetLife(model.MyInfo.lives);
        }
    }

    /// <summary>The match is over: the result panel shows every player's result.</summary>
    private void OnEndRoom(object obj)
    {
        _resultUI.Show(obj as MsgEndRoom);
    }

    /// <summary>One's own ball heads where the stick points (the server's y runs down).</summary>
    private void OnDrag()
    {
        MsgMove msg = new MsgMove();
        msg.angle = Mathf.Atan2(-_joyStick.DIRECTION.y, _joyStick.DIRECTION.x) * Mathf.Rad2Deg;
        SocketManager.Send(MsgTypeCmd.Move, msg);
    }
}
