/*
 * Animates an emotion above an actor by scaling the EMOTION rect. ShowEmotion spawns a copy,
 * starts the scale at 0 and a MaxShowTime countdown, and Update, which the owner calls each frame,
 * eases the scale toward TARGETSIZE. SHOWORDER tracks the phase: 2 while growing, when the shown
 * copy is marked; 3 once the countdown ends and shrinking starts. When the shrink finishes, the
 * marked copy is destroyed and the order resets to 1. Online must run before Update or
 * ShowEmotion, because it looks up EMOTION.
 */
using UnityEngine;

public class TopUI
{

    public GameObject TROOT;
    public RectTransform Rect;
    public RectTransform EMOTION;

    private GameObject CurrentEmo;
    private GameObject DestroyEmo;
    private float velocity;

    public float CurrentShowTime;

    public float TARGETSIZE = 0;
    private float m_CURRENTSIZE = 0;

    public float SPACSIZE = 0;

    public float MaxShowTime = 2;

    private int SHOWORDER = 1;

    public TopUI()
    {

        TROOT = GameObject.Instantiate(ResourceManager.GetResource(AssetPathUtil.GetUI("TopUI")) as GameObject);
        // Passing false keeps the prefab's local layout instead of its world position under the
        // actor UI layer.
        TROOT.transform.SetParent(LayerManager.actorUILayer, false);

    }

    public void Online()
    {

        Rect = TROOT.GetComponent<RectTransform>();
        EMOTION = TROOT.transform.Find("Emotion").GetComponent<RectTransform>();

    }

    public void Update()
    {

        CheckEmotionUpdate();

    }

    private void CheckEmotionUpdate()
    {

        if (CurrentShowTime > 0)
        {
            // Unscaled time keeps the countdown running even when Time.timeScale is 0.
            CurrentShowTime -= Time.unscaledDeltaTime;
            if (CurrentShowTime <= 0)
            {
                CurrentShowTime = 0;
                SHOWORDER++;
                TARGETSIZE = 0;
            }
        }

        if (!TARGETSIZE.Equals(CURRENTSIZE))
        {
            CURRENTSIZE = Mathf.SmoothDamp(CURRENTSIZE, TARGETSIZE, ref velocity, 0.1f);
            // SmoothDamp only approaches its target, so the value is snapped once it is within
            // 0.001. Without the snap the Equals check would never settle, and the phase steps
            // would never fire.
            if (Mathf.Abs(TARGETSIZE - CURRENTSIZE) <= 0.001f)
            {
                CURRENTSIZE = TARGETSIZE;

                if (SHOWORDER.Equals(2))
                {
                    DestroyEmo = CurrentEmo;
                }
                if (SHOWORDER.Equals(3))
                {
                    GameObject.Destroy(DestroyEmo);
                    SHOWORDER = 1;
                }
            }
            this.EMOTION.localScale = new Vector3(CURRENTSIZE, CURRENTSIZE, 1);
        }

    }

    public float CURRENTSIZE
    {
        get
        {
            return m_CURRENTSIZE;
        }
        set
        {
            m_CURRENTSIZE = value;
        }
    }

    public void ShowEmotion(Emo _Emo)
    {
        CurrentShowTime = MaxShowTime;
        TARGETSIZE = 1;
        CURRENTSIZE = 0;

        // An emotion that arrives mid-cycle restarts the growing phase, and the previous copy is
        // destroyed at once below instead of after shrinking.
        SHOWORDER = 1;
        SHOWORDER++;


        if (CurrentEmo != null)
        {
            GameObject.Destroy(CurrentEmo);
        }

        GameObject emo = Copy(_Emo.ShareEmo);
        CurrentEmo = emo;
        CheckLayer(emo);
        emo.transform.SetParent(this.EMOTION.transform);
        emo.transform.localPosition = new Vector3(0, 50, 0);
        emo.transform.localScale = new Vector3(100, 100, 1);

    }

    /// <summary>
    /// Destroys the copy immediately, but the countdown and scale animation keep running on the
    /// empty EMOTION rect.
    /// </summary>
    public void HideEmotion()
    {

        if (CurrentEmo != null)
        {
            GameObject.Destroy(CurrentEmo);
        }

    }

    public GameObject Copy(GameObject target)
    {

        return GameObject.Instantiate(target);
    }

    public void CheckLayer(GameObject target)
    {
        // GetComponentsInChildren includes the root itself but skips inactive children by default,
        // so only active parts move to the ActorUI layer.
        var children = target.GetComponentsInChildren<Transform>();
        foreach (var child in children)
        {
            child.gameObject.layer = LayerMask.NameToLayer("ActorUI");
        }
    }
}
