/*
 * A clickable check mark with two modes. Without a group it toggles itself and reports its sibling
 * index and new state through OnClickCallBack. When GROUP is set it leaves its own state alone and
 * passes the click to the group, which decides which tag is on. Online must run before On or Off,
 * since it finds the Mark image they show and hide.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

public class UICheckTag : MonoBehaviour ,IPointerClickHandler
{
    public UICheckTagGroup GROUP;

    public Image Background;
    public Image Mark;

    public UnityAction<int,bool> OnClickCallBack; 

    private bool m_IsOn = false;
    public bool IsOn
    {
        get { return m_IsOn;}
        set { m_IsOn = value; }
    }

    /// <summary>
    /// This is the tag's current position among its siblings, not a stored number, so reordering
    /// the children changes it.
    /// </summary>
    public int Index
    {
        get { return transform.GetSiblingIndex(); }
    }

    public void Online()
    {
        Background = transform.GetComponent<Image>();
        Mark = transform.FindChild("Checkmark").GetComponent<Image>();

        if (IsOn)
        {
            InitOn();
        }
        else
        {
            InitOff();
        }
    }

    private void InitOn()
    {
        IsOn = true;
        Mark.gameObject.SetActive(true);
    }

    private void InitOff()
    {
        IsOn = false;
        Mark.gameObject.SetActive(false);
    }

    public void On()
    {
        IsOn = true;
        Mark.gameObject.SetActive(true);
    }

    public void Off()
    {
        IsOn = false;
        Mark.gameObject.SetActive(false);
    }

    public void OnPointerClick(PointerEventData data)
    {
        OnClick();
    }

    public void OnClick()
    {
        CheckState();

        SendMsg();
    }

    private void CheckState()
    {
        // A grouped tag does not toggle itself; the group turns tags on and off through Next.
        if (GROUP != null)
        {
            return;
        }

        if (IsOn)
        {
            Off();
        }
        else
        {
             On();
        }
    }

    private void SendMsg()
    {
        if (GROUP != null)
        {
            GROUP.OnChoose(this);
        }
        else
        {
            if (OnClickCallBack != null)
            {
                // Sent after CheckState, so IsOn already holds the new state.
                OnClickCallBack(Index, IsOn);
            }
            else
            {
                Debug.Log("你需要传递事件");
            }
        }
    }


}
