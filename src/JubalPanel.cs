/*
 * A report dialog for a player. OnShow reads a JubalInfo from the module data and shows its Name.
 * The dropdown picks a report type, and Send posts the report over HTTP and closes the dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using usercmd;

public class JubalPanel : AppModule
{
    private Dropdown dropDown;
    private JubalInfo info;
    private int index;
    private Text nameTxt;
    private Button closeBtn;
    private Button sendBtn;
    public JubalPanel(){}

    protected override void OnInit()
    {
        base.OnInit();
        dropDown = transform.FindChild("DropDownObject/Dropdown").GetComponent<Dropdown>();
        dropDown.onValueChanged.AddListener(OnIndexChange);
        nameTxt = transform.FindChild("NameText/Text").GetComponent<Text>();
        closeBtn = transform.FindChild("CloseBtn").GetComponent<Button>();
        sendBtn = transform.FindChild("SendBtn").GetComponent<Button>();
        closeBtn.onClick.AddListener(Hide);
        sendBtn.onClick.AddListener(SendHandler);
    }
    protected override void OnShow()
    {
        base.OnShow();
        info = (JubalInfo)data;
        nameTxt.text = info.Name;
        // The dropdown value is 0-based and rtype is 1-based, so the second option sends 2. OnShow
        // reads the current value because OnIndexChange fires only on a change.
        index = dropDown.value + 1;
    }

    void OnIndexChange(int i)
    {
        index = i + 1;
    }

    /// <summary>
    /// Posts class, rid and rtype under MsgType.AddReport, then shows the success pop-up as soon as
    /// the request is issued, without waiting for a reply.
    /// </summary>
    void SendHandler()
    {
        WWWForm form = HttpManager.CreateWWWForm(MsgType.AddReport);
        form.AddField("class", info.Category);
        form.AddField("rid", info.pid);
        form.AddField("rtype", index);
        HttpManager.Request(form, EnumHTTPHead.Message);
        PopManager.ShowSimpleItem("已成功举报该用户", POP_TYPE.JINBI, 1.5f);
        Hide();
    }
    protected override void OnHide()
    {
        base.OnHide();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        Hide();
    }
}
