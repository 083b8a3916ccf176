/*
 * Drives the in-round display. Every physics step it copies LevelController's counters and the
 * live PersonController.Characters count into labels. Its button handlers forward to the assigned
 * levelController to add a character or to release characters.
 */
using UnityEngine;

public class UIGameMenu : MonoBehaviour
{
	#region Variables

	public LevelController levelController;

	public UILabel workersLabel;
	public UILabel helpersLabel;
	public UILabel moneyLabel;
	public UILabel expLabel;
	public UILabel scoreLabel;

	public GameObject workButton;

	#endregion

	#region Method
	private void UpdateLabels()
	{
		int money = LevelController.GetMoneyCount();
		int exp = LevelController.GetExpCount();
		int score = LevelController.GetScoreCount();
		int helpers = LevelController.GetHelpersCount();
		int workers = LevelController.GetWorkersCount();
		int currentWorkers = PersonController.Characters.Count;

		this.moneyLabel.text = money.ToString();
		this.expLabel.text = exp.ToString();
		this.scoreLabel.text = score.ToString();

		this.helpersLabel.text = helpers.ToString();
		this.workersLabel.text = currentWorkers + "/" + workers;

		// The work button appears only once current characters reach the allowed number: 3/3 or
		// 4/3 shows it, while 2/3 hides it.
		this.workButton.SetActive(currentWorkers >= workers);
	}
	
	public void AddCharacter()
	{
		this.levelController.addCharacter();
	}

	public void GoToWork()
	{
		this.levelController.releaseCharacters();
	}

	void FixedUpdate ()
	{
		this.UpdateLabels();
	}
	#endregion
}
