/*
 * Rules popup: its text comes from the RulesConfig key "rule_of_cherry", the background scales in
 * from 0.8 on each show, and closing notifies ModuleManager before the panel destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class RulesOfGetJiangGuoPanel : AppModule
{
	private Transform _bg;
	private Text _ruleDetails;
	private Button closeBtn;
	protected override void OnInit()
	{
		_bg = transform.FindChild("bg");

		_ruleDetails = transform.FindChild("bg/rule/details").GetComponent<Text>();
		_ruleDetails.text = RulesConfig.get("rule_of_cherry");

		closeBtn = transform.FindChild("CloseBtn").GetComponent<Button>();
	}

	protected override void OnShow()
	{
		base.OnShow();
		// DOKill(true) completes any running tween first, so From() always animates toward the
		// final scale.
		_bg.DOKill(true);
		_bg.DOScale(0.8f, 0.3f).From(); 
		closeBtn.onClick.AddListener(onClose);
	}

	void onClose()
	{
		ModuleManager.DispatchEvent("hide", ModuleType.RULESOFJIANGUO_PANEL);
		Destroy();
	}

	protected override void OnHide()
	{
		base.OnHide();
		closeBtn.onClick.RemoveListener(onClose);
	}

	protected override void OnDestroy()
	{
		OnHide();
		base.OnDestroy();
	}
}
