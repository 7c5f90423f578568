/*
 * Panel that builds one TeamActivityItem row per configured activity in OnInit, keys the rows by
 * activity id, then fills them from TeamActivityModel. The first OnShow draws from whatever the
 * model already holds. Later shows request fresh infos. Each info reply stores the list in the
 * model, then either redraws or, when it is empty or has no body, shows a prompt and hides the
 * panel. A successful award claim also requests infos again, so the claimed row updates. Both HTTP
 * listeners are added in OnInit and removed in OnDestroy.
 */
using System.Collections.Generic;
using usercmd;
using UnityEngine;
using Component = UnityEngine.Component;
using Object = UnityEngine.Object;
using UnityEngine.UI;

public class TeamActivityPanel : AppModule
{
    private Text _timeTxt;
    private Text _introTxt;
    private Text _titleTxt;

    /// <summary>
    /// Keyed by ActivityDef id. Refresh looks rows up by each server info's Id, so every Id in a
    /// reply must have a configured row.
    /// </summary>
    private Dictionary<uint, TeamActivityItem> _activityItemDic;

    private RectTransform _content;
    private bool _isFirstShow = true;
    protected override void OnInit()
    {
        base.OnInit();
        transform.FindChild("CloseBtn").GetComponent<Button>().onClick.AddListener(Hide);
        _activityItemDic = new Dictionary<uint, TeamActivityItem>();
        List<ActivityDef> activityDef = ActivityConfig.GetActivityList();

        _titleTxt = transform.FindChild("title/Text").GetComponent<Text>();
        _timeTxt = transform.FindChild("bg/TxtTime").GetComponent<Text>();
        _introTxt = transform.FindChild("bg/TxtIntro").GetComponent<Text>();

        _content = transform.FindChild("ScrollRect/Viewport/Content") as RectTransform;
        GameObject item = _content.FindChild("Item").gameObject;

        int count = activityDef.Count;
        for (int i = 0; i < count; i++)
        {
            // The "Item" template stays in Content as the source. Copies are stacked 97 units
            // apart below a 5-unit top gap: row 0 at y -5, row 1 at -102, row 2 at -199.
            RectTransform rtfTmp = Object.Instantiate(item).transform as RectTransform;
            rtfTmp.SetParent(_content, false);
            rtfTmp.gameObject.SetActive(true);
            rtfTmp.anchoredPosition = new Vector2(0, i * -97 - 5);
            TeamActivityItem scriptTmp = rtfTmp.gameObject.AddComponent<TeamActivityItem>();
            _activityItemDic.Add(activityDef[i].id, scriptTmp);
            scriptTmp.SetDef(activityDef[i]);
        }

        Vector2 contentSizeDelta = _content.sizeDelta;
        // Content height is 97 per row so the ScrollRect can scroll over every row. Three rows
        // give a height of 291.
        contentSizeDelta.y = count * 97;
        _content.sizeDelta = contentSizeDelta;

        // The header texts come from the first activity definition only.
        _timeTxt.text = "活动时间：" + activityDef[0].showTime;
        _introTxt.text = "活动介绍：" + activityDef[0].desc;
        _titleTxt.text = activityDef[0].name;
        HttpManager.AddCmdListener(MsgType.GetActivityAward, OnGetActivityAward);
        HttpManager.AddCmdListener(MsgType.GetActivityInfos, OnGetTeamActivityInfos);
    }

    void OnGetActivityAward(BaseEvent evt)
    {
        PopManager.ShowSimpleItem("奖励领取成功！", POP_TYPE.NORMAL, 1.5f);

        var www = HttpManager.CreateWWWForm(MsgType.GetActivityInfos);
        HttpManager.Request(www, EnumHTTPHead.Message);
    }

    private void OnGetTeamActivityInfos(BaseEvent evt)
    {
        HttpEvent httpEvt = evt as HttpEvent;
        if (httpEvt.HasBody())
        {
            RetActivityInfos _receiveQuest = httpEvt.GetData<RetActivityInfos>();
            TeamActivityModel.Ins.SetData(_receiveQuest.infos);
            if (TeamActivityModel.Ins.HasData)
            {
                Refresh();
            }
            else
            {
                PopManager.ShowSimpleItem("活动暂未开启", POP_TYPE.NORMAL, 1.5f);
                Hide();
            }
        }
        else
        {
            PopManager.ShowSimpleItem("活动暂未开启", POP_TYPE.NORMAL, 1.5f);
            Hide();
        }
    }

    protected override void OnShow()
    {
        base.OnShow();
        // The first show relies on data already in the model. Later shows wait for the request's
        // reply, which calls Refresh.
        if (_isFirstShow)
        {
            _isFirstShow = false;
            Refresh();
        }
        else
        {
            var www = HttpManager.CreateWWWForm(MsgType.GetActivityInfos);
            HttpManager.Request(www, EnumHTTPHead.Message);
        }
    }

    private void Refresh()
    {
        // Only rows whose Id appears in the model list are updated. Other rows keep their earlier
        // state.
        int count = TeamActivityModel.Ins.Datas.Count;
        for (int i = 0; i < count; i++)
        {
            TeamActivityItem scriptTmp = _activityItemDic[TeamActivityModel.Ins.Datas[i].Id];
            scriptTmp.SetData(TeamActivityModel.Ins.Datas[i]);
        }
    }

    protected override void OnHide()
    {
        base.OnHide();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        HttpManager.RemoveCmdListener(MsgType.GetActivityAward, OnGetActivityAward);
        HttpManager.RemoveCmdListener(MsgType.GetActivityInfos,OnGetTeamActivityInfos);
    }
}
