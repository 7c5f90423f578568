/*
 * Turns the four children Tag1 to Tag4 into grouped UICheckTags that start off, and routes their
 * clicks here. A click is only recorded and reported through TagOnChoose. The choice takes effect
 * when Next is called, which switches the previous tag off and the recorded one on.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

public class UICheckTagGroup : MonoBehaviour
{
    public UnityAction<int, bool> TagOnChoose;

    private UICheckTag CurrentTag;

    private UICheckTag TempTag;

    void Awake()
    {
        UICheckTag uiTag1 = transform.FindChild("Tag1").gameObject.AddComponent<UICheckTag>();
        uiTag1.GROUP = this;
        uiTag1.Online();

        UICheckTag uiTag2 = transform.FindChild("Tag2").gameObject.AddComponent<UICheckTag>();
        uiTag2.GROUP = this;
        uiTag2.Online();

        UICheckTag uiTag3 = transform.FindChild("Tag3").gameObject.AddComponent<UICheckTag>();
        uiTag3.GROUP = this;
        uiTag3.Online();

        UICheckTag uiTag4 = transform.FindChild("Tag4").gameObject.AddComponent<UICheckTag>();
        uiTag4.GROUP = this;
        uiTag4.Online();
    }

    public void OnChoose(UICheckTag tag)
    {
        TempTag = tag;

        if (TagOnChoose != null)
        {
            // IsOn still holds the tag's state from before the click, because grouped tags do not
            // toggle themselves.
            TagOnChoose(TempTag.Index, TempTag.IsOn);
        }
    }

    public void Next()
    {
        if (CurrentTag != null)
        {
            //如果选择一样  那么不会重置，还是像原版本一样切换
            if (CurrentTag.Index != TempTag.Index)
            {
                CurrentTag.Off();
            }
        }

        // Choosing the same tag again skips the Off above, so that tag simply stays on.
        CurrentTag = TempTag;
        CurrentTag.On();
    }

    public void Choose(int i)
    {
        // i is a child index, which matches the Index that TagOnChoose reports for the tag.
        UICheckTag tag = transform.GetChild(i).GetComponent<UICheckTag>();

        if (tag != null)
        {
            tag.OnClick();
        }
    }
}
