/*
 * Keeps a mask visible only while refresh keeps being called: each call stamps the time, and
 * Update hides it once 0.3 seconds pass without one.
 */
using UnityEngine;
public class ShopMaskUI : MonoBehaviour
{
    private float _lastRefresh;
    private bool _hasInit;
    void Update()
    {
        if (Time.time - _lastRefresh > 0.3f)
        {
            gameObject.SetActive(false);
        }
    }
    public void refresh()
    {
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
        _lastRefresh = Time.time;
    }
    public void forceClose()
    {
        gameObject.SetActive(false);
    }
}
