/*
 * Drives one row of the activity list. It shows a task's tip, reward count and progress, and picks
 * which of three buttons is visible. SetDef must run before SetData, because SetData reads the
 * stored definition's typeValue. The go button asks the team socket for a reconnect state, then
 * either offers to rejoin that room or opens the team panel. The get button sends an award request
 * over HTTP, and the reply is handled outside this class.
 */
using UnityEngine;
using UnityEngine.UI;
using usercmd;
using Action = System.Action;

public class TeamActivityItem : MonoBehaviour
{
    private Button _goBtn;
    private Button _getBtn;
    private Button _alreadyGetBtn;
    private Text _infoTxt;
    private Text _progressTxt;
    private Text _rewardTxt;
    private Text _rewardCountTxt0;
    private GameObject _rewardContent;

    private ActivityDef _def;
    /// <summary>
    /// Read from the prefab in Awake and restored when a row goes back to unfinished.
    /// </summary>
    private Color _progressColor;

    /// <summary>
    /// Room from the last reconnect reply, kept so ContinueTeamBattle can join it once the alert is
    /// confirmed.
    /// </summary>
    private uint roomId;
    public void Awake()
    {
        _goBtn = transform.FindChild("BtnGo").GetComponent<Button>();
        _getBtn = transform.FindChild("BtnGet").GetComponent<Button>();
        _alreadyGetBtn = transform.FindChild("BtnAlreadyGet").GetComponent<Button>();
        _infoTxt = transform.FindChild("TxtInfo").GetComponent<Text>();
        _progressTxt = transform.FindChild("TxtProgress").GetComponent<Text>();
        _progressColor = _progressTxt.color;
        _rewardTxt = transform.FindChild("TxtReward").GetComponent<Text>();
        _rewardContent = transform.FindChild("Reward").gameObject;
        _rewardCountTxt0 = transform.FindChild("Reward/Text").GetComponent<Text>();
        _goBtn.onClick.AddListener(OnGoto);
        _alreadyGetBtn.onClick.AddListener(OnAlreadyGetBtnPrompt);
        _getBtn.onClick.AddListener(OnGetReward);
    }

    public void SetData(RetActivityInfos.ActiviInfo data)
    {
        // Progress is capped at the target so the text never exceeds it: with Progress 7 and
        // typeValue 5 it reads "5/5".
        _progressTxt.text = Mathf.Min((float)data.Progress, _def.typeValue) + "/" + _def.typeValue;

        // Three states are checked in order. A claimed reward shows the claimed button. A reached
        // target shows the get button. Anything else shows the go button with the original colour.
        // Both finished states turn the text dark green (0, 128/255, 0).
        if (data.Reward)
        {
            _goBtn.gameObject.SetActive(false);
            _getBtn.gameObject.SetActive(false);
            _alreadyGetBtn.gameObject.SetActive(true);
            _progressTxt.color = new Color(0, (float)128 / 255, 0);
        }
        else
        {
            if (data.Progress >= _def.typeValue)
            {
                _progressTxt.color = new Color(0, (float)128 / 255, 0);
                _goBtn.gameObject.SetActive(false);
                _getBtn.gameObject.SetActive(true);
                _alreadyGetBtn.gameObject.SetActive(false);
            }
            else
            {
                _goBtn.gameObject.SetActive(true);
                _getBtn.gameObject.SetActive(false);
                _alreadyGetBtn.gameObject.SetActive(false);
                _progressTxt.color = _progressColor;
            }
        }
    }

    void Update()
    {

    }

    public void SetDef(ActivityDef def)
    {
        _def = def;
        _infoTxt.text = _def.tip;

        _rewardCountTxt0.text = "x" + _def.rewardCount;

        _progressTxt.text = "0/" + def.typeValue;
    }


    private void OnGoto()
    {
        // The listener is added per click and removed by the handler on its first reply, so each
        // click handles exactly one reconnect reply.
        TeamSocketManager.AddCmdListener<RetBReConnect>(TeamCmd.BReConnect, onTryInLastTeamRoomByClick);
        TeamSocketManager.Send(TeamCmd.BReConnect);
    }

    private void onTryInLastTeamRoomByClick(object obj)
    {
        TeamSocketManager.RemoveCmdListener(TeamCmd.BReConnect, onTryInLastTeamRoomByClick);

        RetBReConnect retBReConnect = obj as RetBReConnect;
        // A positive EndTime is taken as a room still running. The room is stored, and the time is
        // passed to the alert as an int. Otherwise the team panel opens instead.
        if (retBReConnect.EndTime > 0)
        {
            roomId = retBReConnect.RoomId;
            TeamReconnectAlert.ShowReconnectAlert(ContinueTeamBattle, TeamReconnectAlertType.withTime, (int)retBReConnect.EndTime);
        }
        else
        {
            ModuleManager.Show(ModuleType.Team_Panel);
        }
    }

    private void ContinueTeamBattle()
    {
        ReqJoinTeamGame joinTeamGame = new ReqJoinTeamGame();
        joinTeamGame.RoomId = roomId;
        TeamSocketManager.Send<ReqJoinTeamGame>(TeamCmd.JoinTeam, joinTeamGame);
    }

    private void OnAlreadyGetBtnPrompt()
    {
        PopManager.ShowSimpleItem("您已领取过该奖励", POP_TYPE.NORMAL, 1.5f);
    }

    private void OnGetReward()
    {
        var www = HttpManager.CreateWWWForm(MsgType.GetActivityAward);
        // The activity id goes into the form as an int field named "id".
        www.AddField("id", (int)_def.id);
        HttpManager.Request(www, EnumHTTPHead.Message);
    }
}
