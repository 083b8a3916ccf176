/*
 * Shows the end-of-round results. Each time it is enabled, it takes a snapshot of score, money and
 * experience from LevelController and of level progress from GameController, then replays its fade
 * tween. Each physics step it eases the displayed numbers and the level bar toward those snapshot
 * values. ShareResults passes the final score to ShareIntent.
 */
using UnityEngine;

public class UIFinishMenu : MonoBehaviour
{
	#region Variables

	private UITweener alphaTweener;

	public UILabel scoreLabel;
	public UILabel shareScoreLabel;
	public UILabel moneyLabel;
	public UILabel levelLabel;
	public UILabel expLabel;
	public UISprite levelSlider;

	private float scoreValue;
	private int score;
	private float moneyValue;
	private int money;
	private float expValue;
	private float currExpValue;
	private float nextExpValue;
	private int exp;
	private float levelValue;
	private int level;

	public float adjustSpeed = 1.0f;

	#endregion

	#region Method

	public void ShareResults()
	{
		ShareIntent.ShareResult(this.score.ToString());
	}

	void Awake ()
	{
		this.alphaTweener = GetComponent<UITweener>();
	}

	void OnEnable ()
	{
		// The displayed values are not reset here, so on a later enable the counters ease from
		// their previous shown values.
		this.score = LevelController.GetScoreCount();
		this.money = LevelController.GetMoneyCount();
		this.exp = LevelController.GetExpCount();
		this.currExpValue = GameController.GetExperience();
		this.nextExpValue = GameController.GetLevelExperience();
		this.level = GameController.GetLevel();

		this.alphaTweener.ResetToBeginning();
		this.alphaTweener.PlayForward();
	}

	void FixedUpdate ()
	{
		// Each step covers a fixed fraction of the remaining gap. With adjustSpeed 1 and a 0.02 s
		// step, 0 toward 100 shows 2, then 3.96, which rounds to 4.
		this.scoreValue = Mathf.Lerp(this.scoreValue, this.score, Time.deltaTime * this.adjustSpeed);
		this.scoreLabel.text = Mathf.RoundToInt(this.scoreValue).ToString();

		this.moneyValue = Mathf.Lerp(this.moneyValue, this.money, Time.deltaTime * this.adjustSpeed);
		this.moneyLabel.text = Mathf.RoundToInt(this.moneyValue).ToString();

		this.expValue = Mathf.Lerp(this.expValue, this.exp, Time.deltaTime * this.adjustSpeed);
		this.expLabel.text = Mathf.RoundToInt(this.expValue).ToString();

		// The fill is the share of the current level reached: 30 of 120 experience gives 0.25. A
		// nextExpValue of 0 gives Infinity, or NaN for 0/0.
		this.levelValue = this.currExpValue / this.nextExpValue;
		this.levelLabel.text = this.level.ToString();
		this.levelSlider.fillAmount = Mathf.Lerp(this.levelSlider.fillAmount, this.levelValue, Time.deltaTime * this.adjustSpeed);

		this.shareScoreLabel.text = this.score.ToString();
	}
	#endregion
}
