/*
 * Makes the child named Text pulse, its scale swinging between 1.0 and 1.2 on a sine advanced 0.1
 * per frame.
 */
using UnityEngine;

public class GuideTextScale : MonoBehaviour
{
    private Transform txt;
    private float p = 0;

    private void Start()
    {
        txt = transform.FindChild("Text");
    }

    private void Update()
    {
        p += 0.1f;
        float s = (Mathf.Sin(p) + 1) / 10;
        txt.localScale = new Vector3(1 + s, 1 + s);
    }
}
