using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;

public class BattleLifeUI : MonoBehaviour
{
    /// <summary>
    /// Holds the two child icons LifeImg1 and LifeImg2, filled in Awake, which must run before
    /// SetLife.
    /// </summary>
    private List<GameObject> _lifeList;
    private Text _lifeCountTxt;

    public void Awake()
    {
        _lifeList = new List<GameObject>();
        for(var i = 1; i <= 2; i++)
        {
            _lifeList.Add(transform.FindChild("LifeImg" + i).gameObject);
        }
        _lifeCountTxt = transform.FindChild("Textnum").GetComponent<Text>();
    }

    public void SetLife(int count)
    {
        // Above 3, both icons hide and the count shows as text; for example, 5 gives "x5".
        if (count > 3)
        {
            for (var i = 0; i < 2; i++)
            {
                _lifeList[i].SetActive(false);
            }
            _lifeCountTxt.text = "x" + count;
        }
        else
        {
            for (var i = 0; i < 2; i++)
            {
                // Icon i shows only when count exceeds i + 1: 3 shows both icons, 2 shows the
                // first, and 1 or less shows none.
                if (count > i + 1)
                    _lifeList[i].SetActive(true);
                else
                    _lifeList[i].SetActive(false);
            }
            _lifeCountTxt.text = string.Empty;
        }
    }

    public void OnDestroy()
    {
    }
}
