/*
 * Runs one level as a single registered instance. It loads character prefabs by name, spawns
 * enemies, zombies and allied characters on a shrinking timer, and keeps the round's money, score
 * and experience. GameController's state events drive it through onSwitchState, which resets the
 * round on entering Menu or a fresh Game, and on Finish hands the totals to GameController and
 * saves. Other classes reach the instance only through the static getters, which return null or -1
 * while no instance exists. Each FixedUpdate advances the spawn timers and eases the scene light's
 * spot angle toward a value set by the living character count.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelController : MonoBehaviour {
	/// <summary>
	/// Probability that a Standart or Zombie mode spawn tick yields an allied character; it is
	/// compared against Random.value.
	/// </summary>
	private const float characterChance = 0.01f;
	/// <summary>
	/// In Zombie mode a Random.value up to this bound spawns a zombie, and the next characterChance
	/// slice above it spawns a character.
	/// </summary>
	private const float zombieChance = 0.5f;

	private const float minLightValue = 40;
	private const float deltaLightValue = 5;
	/// <summary>
	/// Seconds between spawns at round start; each spawn shortens it by generateTimeDelta, down to
	/// a floor of generateTimeDelta.
	/// </summary>
	private const float generateTimeDefault = 2;
	private const float generateTimeDelta = 0.01f;
	private const float helpersTimeDefault = 60;

	private const int lowLevelTime = 0;
	private const int middleLevelTime = 30;
	private const int highLevelTime = 60;
	private const int defaultHelpersCharacter = 5;
	private const int defaultWorkersCharacter = 6;
	private const int moneyPerCharacter = 10;
	private const int scorePerCharacter = 100;
	private const int expPerCharacter = 50;

	private static LevelController instantiate;

	private BonusItem lightBonus;

	public string[] charactersNames;
	public GameObject[] charactersPrefabs;
	public GameObject[] enableCharactersPrefabs;
	public GameObject[] enemiesPrefabs;
	public GameObject[] zombiesPrefabs;

	public Target[] targetPoints;
	public Spawn[] spawnPoints;

	public Light sceneLight;

	[SerializeField]
	private int moneyCount;
	[SerializeField]
	private int scoreCount;
	[SerializeField]
	private int expCount;
	/// <summary>
	/// Helpers available this round, capped at defaultHelpersCharacter by reset and spent by
	/// addCharacter.
	/// </summary>
	[SerializeField]
	private int helpersCount;
	/// <summary>
	/// Character count needed before releaseCharacters pays out; it starts at
	/// defaultWorkersCharacter and grows by one per payout.
	/// </summary>
	[SerializeField]
	private int workersCount;

	private GameState prevState;
	private float generateTime;
	private float generateTimer;
	private float helpersTimer;
	private float gameTimer;
	private bool isGenerate;

	public static Target[] GetTargetPoints(){
		if (instantiate == null) return null;
		return instantiate.targetPoints;
	}
	/// <summary>
	/// Builds a new array of the target points whose GetCharacter() is null, keeping their original
	/// order; it is empty when every point is taken.
	/// </summary>
	public static Target[] GetFreeTargetPoints(){
		if (instantiate == null) return null;
		List<Target> targetList = new List<Target> ();
		foreach (Target t in instantiate.targetPoints) {
			if (t.GetCharacter () == null) targetList.Add (t);
		}
		Target[] targets = new Target[targetList.Count];
		targetList.CopyTo (targets);
		return targets;
	}
	public static Spawn[] GetSpawnPoints(){
		if (instantiate == null) return null;
		return instantiate.spawnPoints;
	}
	public static int GetScoreCount(){
		if (instantiate == null) return -1;
		return instantiate.scoreCount;
	}
	/// <summary>
	/// Adds value, which may be negative, and returns the new total, or -1 with no instance.
	/// </summary>
	public static int AdjustScoreCount(int value){
		if (instantiate == null) return -1;
		instantiate.scoreCount += value;
		return instantiate.scoreCount;
	}
	public static int GetMoneyCount(){
		if (instantiate == null) return -1;
		return instantiate.moneyCount;
	}
	public static int AdjustMoneyCount(int value){
		if (instantiate == null) return -1;
		instantiate.moneyCount += value;
		return instantiate.moneyCount;
	}
	public static int GetExpCount(){
		if (instantiate == null) return -1;
		return instantiate.expCount;
	}
	public static int AdjustExpCount(int value){
		if (instantiate == null) return -1;
		instantiate.expCount += value;
		return instantiate.expCount;
	}
	public static int GetHelpersCount(){
		if (instantiate == null) return -1;
		return instantiate.helpersCount;
	}
	public static int GetWorkersCount(){
		if (instantiate == null) return -1;
		return instantiate.workersCount;
	}

	/*
	 * Private Methods
	 */
	public void releaseCharacters(){
		// Pays out only when at least workersCount characters exist; e.g. with workersCount 6 and
		// six characters it adds 60 money, 600 score and 300 exp, then raises the threshold to 7.
		if (PersonController.Characters == null) return;
		if (PersonController.Characters.Count < workersCount) return;

		moneyCount += workersCount * moneyPerCharacter;
		scoreCount += workersCount * scorePerCharacter;
		expCount += workersCount * expPerCharacter;
		workersCount++;

		// Starts at index 1, so the first character in the list stays while every other one flees.
		for (int i = 1; i < PersonController.Characters.Count; i++) {
			PersonController.Characters [i].release ();
		}
	}
	public void addCharacter(){
		if (helpersCount <= 0) return;
		helpersCount--;
		GameController.AdjustHelpers (-1);
		generateCharacter ();
	}
	/// <summary>
	/// Keeps each character prefab whose weapon at the same index is enabled, so
	/// WeaponController.GetWeapons() must have at least as many entries as charactersPrefabs; it
	/// also overwrites the enableCharactersPrefabs field.
	/// </summary>
	private GameObject[] getEnableCharacters(){
		List<GameObject> characters = new List<GameObject> ();
		WeaponItem[] weapons = WeaponController.GetWeapons ();

		for (int i = 0; i < charactersPrefabs.Length; i++) {
			if(weapons[i].isEnable){
				characters.Add (charactersPrefabs [i]);
			}
		}
		enableCharactersPrefabs = new GameObject[characters.Count];
		characters.CopyTo (enableCharactersPrefabs);
		return(enableCharactersPrefabs);
	}
	private GameObject generateZombie(){
		// Returns null when no zombie prefabs are set; spawnPoints must be non-empty because the
		// spawn index is drawn from it.
		if (zombiesPrefabs == null || zombiesPrefabs.Length <= 0) return null;
		int typeIndex = Random.Range(0, zombiesPrefabs.Length);
		int pointIndex = Random.Range (0, spawnPoints.Length);

		Vector3 pos = spawnPoints [pointIndex].transform.position;
		GameObject zombiePrefab = zombiesPrefabs[typeIndex];
		GameObject zombie = Instantiate(zombiePrefab, pos, zombiePrefab.transform.rotation);
		return zombie;
	}
	private GameObject generateEnemy(){
		int maxType = 2;
			
		// Enemy types unlock with round time: under 30 s only index 0, under 60 s indexes 0 to 1,
		// then 0 to 2; e.g. gameTimer 45 gives maxType 1, and Random.Range(0, 2) picks 0 or 1
		// because the integer upper bound is exclusive.
		if (gameTimer >= lowLevelTime && gameTimer < middleLevelTime){
			maxType = 0;
		} else if (gameTimer >= middleLevelTime && gameTimer < highLevelTime){
			maxType = 1;
		} else {
			maxType = 2;
		}
		int typeIndex = Random.Range (0, maxType + 1);
		int pointIndex = Random.Range(0, spawnPoints.Length);

		Vector3 pos = spawnPoints [pointIndex].transform.position;
		GameObject enemyPrefab = enemiesPrefabs[typeIndex];
		GameObject enemy = Instantiate(enemyPrefab, pos, enemyPrefab.transform.rotation);
		return enemy;
	}
	private GameObject generateCharacter(){
		int pointIndex = Random.Range (0, spawnPoints.Length);
		int weaponID	= WeaponController.GetRatedWeaponID();
		int typeIndex 	= weaponID;

		// IDs past the prefab count wrap back once; with 4 prefabs, ID 5 uses prefab 1 but still
		// equips weapon 5.
		if (typeIndex >= 0 && typeIndex >= charactersPrefabs.Length) {
			typeIndex -= charactersPrefabs.Length;
		}

		Vector3 pos = spawnPoints [pointIndex].transform.position;
		GameObject characterPrefab = charactersPrefabs[typeIndex];
		GameObject character = Instantiate(characterPrefab, pos, characterPrefab.transform.rotation);
		PersonController person = character.GetComponent<PersonController>();
		person.init ();
		person.switchWeapon (WeaponController.GetWeapon(weaponID).type);
	
		return character;
	}
	private GameObject generateCharacters(){
		// Timers advance only while isGenerate is on, so Pause, Menu, Select, Shop and Finish
		// freeze the round clock.
		if (isGenerate == false) return null;

		generateTimer += Time.deltaTime;
		gameTimer += Time.deltaTime;
		helpersTimer += Time.deltaTime;

		// Every 60 s of play grants one helper; if helpersCount is already at 5 or more, this tick
		// returns null without reaching the spawn check.
		if (helpersTimer >= helpersTimeDefault) {
			helpersTimer = 0;
			if(helpersCount >= defaultHelpersCharacter)
				return null;
			helpersCount++;
		}

		if (generateTimer >= generateTime) {
			generateTimer = 0;
			// Each spawn shortens the interval by 0.01 s, giving 2.0, 1.99, 1.98 and so on, until
			// it stays at 0.01.
			generateTime = (generateTime > generateTimeDelta) ? generateTime - generateTimeDelta : generateTimeDelta;

			GameMode mode = GameController.mode;

			// A single Random.value roll picks the outcome: Standart gives a character up to 0.01
			// and otherwise an enemy, Survive always an enemy, Zombie a zombie up to 0.5, a
			// character up to 0.51, and otherwise an enemy.
			float chance = Random.value;
			if(mode == GameMode.Standart){
				if (chance <= characterChance) {
					return generateCharacter ();
				} else {
					return generateEnemy ();
				}					
			}else if(mode == GameMode.Survive){
				return generateEnemy();
			}else if(mode == GameMode.Zombie){
				if( chance <= zombieChance ){
					return generateZombie();
				}else if (chance <= zombieChance + characterChance) {
					return generateCharacter ();
				} else {
					generateEnemy ();
				}		
			}
		}
		return null;
	}
	private void loadData(){
		string path = "Prefabs/Characters/";
		
		// Prefabs load from Resources under Prefabs/Characters by name; a missing one stays null
		// and is logged, so indexes stay aligned with charactersNames.
		charactersPrefabs = new GameObject[charactersNames.Length];
		for (int i = 0; i < charactersNames.Length; i++) {
			charactersPrefabs[i] = Resources.Load (path + charactersNames[i], typeof(GameObject)) as GameObject;
			if (charactersPrefabs[i] == null)
				Debug.LogErrorFormat ("ERROR: Character {0} not loaded.", charactersNames[i]);
		}
	}

	/*
	 * Event Methods
	 */
	private void onSwitchState(GameState _state){
		switch (_state) {
		case GameState.Menu:
			reset ();
			isGenerate = false;
			break;

		case GameState.Select:
			isGenerate = false;
			break;

		case GameState.Shop:
			isGenerate = false;
			break;

		case GameState.Game:
			// Resuming from Pause keeps the running round; any other entry into Game starts a new
			// one.
			if(prevState != GameState.Pause) reset ();
			isGenerate = true;
			break;

		case GameState.Pause:
			isGenerate = false;
			break;

		case GameState.Finish:
			finish ();
			isGenerate = false;
			break;
			
		default:
			break;
		}
		prevState = _state;
	}
	private void reset(){
		// Destroys every living character, enemy and zombie before clearing the counters and
		// placing the first character.
		PersonController.Reset ();
		EnemyController.Reset ();
		ZombieController.Reset ();
		moneyCount 		= 0;
		scoreCount 		= 0;
		expCount 		= 0;
		workersCount 	= defaultWorkersCharacter;
		// The round's helpers are the stored helper count capped at 5; e.g. 8 stored gives 5, and
		// 3 stored gives 3.
		helpersCount 	= (GameController.GetHelpers() < defaultHelpersCharacter) ? GameController.GetHelpers () : defaultHelpersCharacter;
		generateTime 	= generateTimeDefault;
		gameTimer 		= 0;
		generateTimer 	= 0;
		enableCharactersPrefabs = getEnableCharacters ();
		generateFirstCharacter ();
	}
	private void finish(){
		// The totals go to GameController and are saved before reset clears them.
		GameController.AdjustScore (scoreCount);
		GameController.AdjustMoney (moneyCount);
		GameController.AdjustExperience (expCount);
		GameController.SaveGame ();
		reset ();
	}

	private void generateLight(){
		int mul = (lightBonus.isEnable) ? 2 : 1;
		// E.g. three characters with the light bonus on give (40 + 3 * 5) * 2 = 110 degrees; Lerp
		// by Time.deltaTime moves the angle a small fraction of the gap each step.
		float target = (minLightValue + PersonController.Characters.Count * deltaLightValue)*mul;
		sceneLight.spotAngle = Mathf.Lerp (sceneLight.spotAngle, target, Time.deltaTime);
	}

	private void generateFirstCharacter(){
		// The opening character always uses prefab 0 at target point 0 with the selected weapon,
		// unlike generateCharacter's random spawn point and rated weapon.
		Target target = targetPoints [0];
		GameObject prefab = charactersPrefabs [0];
		WeaponItem weapon = WeaponController.GetSelectedWeapon ();

		GameObject character = Instantiate (prefab, target.transform.position, prefab.transform.rotation);
		PersonController person = character.GetComponent<PersonController>();
		person.init();
		person.switchWeapon(weapon.type);
	}

	/*
	 * Init Methods
	 */
	void Awake () {
		// A second instance logs an error and stays unregistered without loading prefabs.
		if (instantiate != null) {
			Debug.LogError( "ERROR: Level controller already exist.");
			return;
		}
		instantiate = this;
		loadData ();
	}
	void Start () {
		// lightBonus stays null until Start runs, and generateLight reads it on every FixedUpdate.
		lightBonus = BonusController.GetBonusByType (BonusType.Light);
	}
	void OnEnable(){
		GameController.onSwitchState += onSwitchState;
	}
	void OnDisable(){
		GameController.onSwitchState -= onSwitchState;
	}

	void FixedUpdate () {
		generateCharacters ();
		generateLight ();
	}
}
