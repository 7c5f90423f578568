using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The shop's rules pane (rules): how cherries are got; close hides it.
/// </summary>
public class ShopRuleUI : MonoBehaviour
{
    private Text _ruleText;

    void Awake()
    {
        _ruleText = transform.FindChild("content").GetComponent<Text>();
        transform.FindChild("closeBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            gameObject.SetActive(false);
        });
    }

    public void show()
    {
        _ruleText.text = RulesConfig.get("rule_of_cherry");
        gameObject.SetActive(true);
    }

    void Update()
    {
        ShopUI.Instance.theMask.refresh();
    }
}
