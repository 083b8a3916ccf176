/*
 * Holds the global game state and the player's saved progress, and handles clicks and the end of a
 * level. SwitchState is the single entry point for state changes: it stores the static state,
 * raises onSwitchState for listeners such as the GUI, and sets Time.timeScale so that only Pause
 * stops time. Score, money, helpers and experience live on one instance and are read or changed
 * through static accessors that return -1 when no instance exists. Awake builds the level
 * thresholds and then loads saved values, SaveGame writes them back, and each frame Update routes
 * a click to one character and checks whether the level has ended.
 */
using UnityEngine;

public class GameController : MonoBehaviour {
	private const float deltaExpValue = 0.25f;
	private const float shootHeight   = 1.25f;
	private const int   startExpValue = 100;
	private const int   maxLevel      = 100;
	private const float checkLevelTime  = 1.0f;
	
	private static GameController instantiate;
	
	public static GameState state;
	public static GameMode  mode;

	[SerializeField] private int   score;
	[SerializeField] private int   money;
	[SerializeField] private int   helpers;

	/// <summary>
	/// Round-robin cursor into PersonController.Characters for the next character to shoot.
	/// </summary>
	public int characterIndex;

	[SerializeField] private float   experience;
	/// <summary>
	/// Rebuilt by generateLevels in Awake, replacing any inspector values.
	/// </summary>
	[SerializeField] private float[] levels;
	
	private float checkLevelTimer;

	////////////////////////////////////////////
	public delegate void ESwitchState(GameState _state);
	public static event ESwitchState onSwitchState;

	////////////////////////////////////////////
	public static void SwitchState(GameState _state) {
		state = _state;
		// Listeners are notified before the instance check, so panels switch even without a
		// controller.
		if (onSwitchState != null) onSwitchState(_state);

		if (instantiate == null) return;

		switch (state) {
			case GameState.Menu:
				instantiate.switchMenu();
				break;
			case GameState.Select:
				instantiate.switchSelect();
				break;
			case GameState.Shop:
				instantiate.switchShop();
				break;			
			case GameState.Game:
				instantiate.switchGame();
				break;
			case GameState.Pause:
				instantiate.switchPause();
				break;
			case GameState.Finish:
				instantiate.switchFinish();
				break;
		}
	}

	////////////////////////////////////////////
	private void switchMenu() {
		Time.timeScale = 1.0f;
	}

	////////////////////////////////////////////
	private void switchSelect() {
		Time.timeScale = 1.0f;
	}

	////////////////////////////////////////////
	private void switchShop() {
		Time.timeScale = 1.0f;
	}

	////////////////////////////////////////////
	private void switchGame () {
		Time.timeScale = 1.0f;
	}

	////////////////////////////////////////////
	private void switchPause() {
		Time.timeScale = 0.0f;
	}

	////////////////////////////////////////////
	private void switchFinish() {
		Time.timeScale = 1.0f;
	}
	
	////////////////////////////////////////////
	public static void SaveGame() {
		if (instantiate != null) 
			instantiate.saveData();
	}

	////////////////////////////////////////////
	public static int GetScore() {
		if (instantiate == null) return -1;
		return instantiate.score;
	}

	////////////////////////////////////////////
	public static int AdjustScore(int value = 1) {
		if (instantiate == null) return -1;
		
		instantiate.score += value;
		return instantiate.score;
	}
	
	////////////////////////////////////////////
	public static int GetMoney() {
		if (instantiate == null) return -1;
		return instantiate.money;
	}

	////////////////////////////////////////////
	public static int AdjustMoney(int value = 1) {
		if (instantiate == null) return -1;
		
		instantiate.money += value;
		return instantiate.money;
	}
	
	////////////////////////////////////////////
	public static int GetHelpers() {
		if (instantiate == null) return -1;
		return instantiate.helpers;
	}

	////////////////////////////////////////////
	public static int AdjustHelpers(int value = 1) {
		if (instantiate == null) return -1;
		
		instantiate.helpers += value;
		return instantiate.helpers;
	}
	

	////////////////////////////////////////////
	public static int GetLevel() {
		if (instantiate == null) return -1;
		
		// Returns the index of the first threshold above current experience. Example: with
		// thresholds 100, 125 and 156.25, experience 130 gives 2 and experience 50 gives 0.
		for (int i = 0; i < instantiate.levels.Length; i++) {
			if (instantiate.experience < instantiate.levels[i]) {
				return i;
			}
		}
		
		return maxLevel;
	}

	////////////////////////////////////////////
	public static float GetLevelExperience() {
		if (instantiate == null) return -1;

		int index = GetLevel();
		return instantiate.levels[index];
	}

	////////////////////////////////////////////
	public static int GetNextLevel() {
		if (instantiate == null) return -1;
		
			
		for (int i = 0; i < instantiate.levels.Length; i++) {
			if (instantiate.experience < instantiate.levels[i]) {
				// Same search as GetLevel plus one, capped at maxLevel; experience 130 gives 3.
				return (i + 1 < maxLevel ? i + 1 : maxLevel);
			}
		}
		
		return maxLevel;
	}

	////////////////////////////////////////////
	public static float GetNextLevelExperience() {
		if (instantiate == null) return -1;

		int index = GetNextLevel();
		return instantiate.levels[index];
	}
	
	////////////////////////////////////////////
	public static float GetExperience() {
		if(instantiate == null) return -1;
		
		return instantiate.experience;
	}

	////////////////////////////////////////////
	public static float AdjustExperience(float value) {
		if (instantiate == null) return -1;
		
		instantiate.experience += value;
		return instantiate.experience;
	}
	
	////////////////////////////////////////////
	public void SetMode(GameMode _mode, bool _status = true) {
		// Passing false leaves mode unchanged.
		if (_status) mode = _mode;
	}

	////////////////////////////////////////////
	private void loadData() {
		// PlayerPrefs returns 0 for missing keys, so a first run starts with empty progress.
		score  = PlayerPrefs.GetInt("Score");
		money  = PlayerPrefs.GetInt("Money");
		helpers = PlayerPrefs.GetInt("Helpers");

		experience = PlayerPrefs.GetFloat("Exp");
	}

	////////////////////////////////////////////
	private void saveData() {
		PlayerPrefs.SetInt("Score", score);
		PlayerPrefs.SetInt("Money", money);
		PlayerPrefs.SetInt("Helpers", helpers);

		PlayerPrefs.SetFloat("Exp", experience);
	}

	////////////////////////////////////////////
	private void updateInput() {
		GameObject ui = GUIController.UIHoveredObject();
		// Clicks over a layer-8 UI collider are ignored so menu buttons do not also fire a shot.
		if(ui != null) return;

		if (PersonController.Characters != null 
		&& PersonController.Characters.Count > 0 
		&& Input.GetMouseButtonDown(0)) {
			// The foreach only bounds the search to Count steps; each step advances characterIndex
			// with wraparound, and the first character whose checkShoot passes is used.
			foreach (PersonController character in PersonController.Characters) {
				characterIndex ++;
				if(characterIndex >= PersonController.Characters.Count) characterIndex = 0;

				// A null entry ends the search for this click.
				if(PersonController.Characters[characterIndex] == null) return;
				if(!PersonController.Characters[characterIndex].checkShoot()) continue;

				Ray       ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit;

				if (Physics.Raycast(ray, out hit)) {
					Vector3 pos = hit.point;
				
					PersonController.Characters[characterIndex].shoot(pos);
				}
				// Stops after the first ready character even when the raycast hits nothing, so
				// that click is used up.
				break;
			}
		}

		if(Input.GetKeyDown(KeyCode.Escape)) {
			Application.Quit(); 
		}

	}
	
	////////////////////////////////////////////
	private void updateLevel() {
		if(state != GameState.Game) return;
		
		checkLevelTimer += Time.deltaTime;
		// The check runs at most once per checkLevelTime seconds, and only in the Game state.
		if(checkLevelTimer < checkLevelTime) return;
	
		checkLevelTimer = 0.0f;
		
		if(PersonController.Characters == null) return;
		// The level finishes only when the character list exists and is empty; a null list never
		// finishes it.
		if(PersonController.Characters.Count > 0) return;
		
		SwitchState(GameState.Finish);
	}

	////////////////////////////////////////////
	private void generateLevels() {
		levels = new float[maxLevel];

		levels[0] = startExpValue;
		for (int i = 1; i < maxLevel; i++) {
			// Each threshold is 25 percent above the previous one: 100, 125, 156.25, 195.3125 and
			// so on, for 100 entries.
			levels[i] = levels[i-1] + levels[i-1] * deltaExpValue;
		}
	}
	
	////////////////////////////////////////////
	private void Awake() {
		if (instantiate != null) {
			Debug.LogError("ERROR: Game controller already exist");
			return;
		}
		
		instantiate = this;

		generateLevels();
		loadData();
	}

	////////////////////////////////////////////
	private void Start() {
		// Entering Menu at Start shows the main menu through the event and sets timeScale to 1.
		SwitchState(GameState.Menu);
	}

	////////////////////////////////////////////
	void Update() {
		updateInput();
		updateLevel();
	}
}
