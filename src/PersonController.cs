/*
 * Drives one allied character as a state machine of Idle, Move, Catched, Panic and Death, advanced
 * each FixedUpdate by updateState. Every enabled instance sits in the static Characters list,
 * which LevelController reads for counts and releases and which Reset empties. init runs after
 * spawning: it sets health from bonuses, claims the nearest free target point and starts a
 * coroutine that sets inRange every 0.1 s for the transitions to read. Shooting raises or lowers
 * fear, and at full fear the character flees to the farthest spawn point and dies on arrival.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PersonController : MonoBehaviour {
	const 	float 	destroyDelta 	= 0.5f;
	const	float	closeDistance	= 0.1f;
	const	float	signDistance	= 1f;
	const	float	explodeRadius	= 5f;
	const	float	checkTime		= 0.1f;
	const 	float	moveSpeed		= 2;
	const 	int		lifes			= 1;

	/// <summary>
	/// Filled by OnEnable and reduced by OnDisable or Reset; it is null until the first character
	/// is enabled.
	/// </summary>
	public static List<PersonController> Characters;

	public enum State : int {
		Idle,
		Move,
		Catched,
		Panic,
		Death
	}

	public			WeaponType		weaponType;
	public			PersonController.State state;
	
	private			BonusItem		healthBonus;
	private			BonusItem		shieldBonus;
	private			BonusItem 		explosionBonus;

	private			Renderer		mRenderer;
	private			Animator		mAnimator;
	private			Transform		mTransform;

	public			GameObject		explosionFX;
	public			GameObject		circleFX;
	
	public			Weapon[]		weapons;
	public			Weapon			weapon;
	
	public			AudioClip		signSFX;
	public			AudioClip		screamSFX;
	public			AudioClip		panicSFX;
	public			AudioClip		lastSFX;

	private			Transform		target;
	private 		Transform 		grabHand;
	/// <summary>
	/// Hits left: 1, plus one each for an enabled health bonus and shield bonus, so from 1 to 3.
	/// </summary>
	private			int				health;
	/// <summary>
	/// Kept between 0 and 1 by adjustFear and passed to the animator's Fear parameter while idle.
	/// </summary>
	private			float			fear;
	private			float			speed;

	public			bool			isDead;
	public			bool			isGrab;
	public			bool			isPanic;
	public			bool 			isIdle;
	public			bool			isSign;
	/// <summary>
	/// Set by checkDistance to true when there is no target or the target is within closeDistance;
	/// every state switch clears it.
	/// </summary>
	private			bool			inRange;

	public static void Reset(){
		// Destroy takes effect at the end of the frame, while the list is cleared at once, so
		// Characters is empty right after this call.
		if (Characters != null) {
			for (int i = 0; i < Characters.Count; i++) {
				Destroy( Characters[i].gameObject );
			}
			Characters.Clear();
		} 
	}
	public void init(){
		healthBonus 	= BonusController.GetBonusByType (BonusType.Health);
		shieldBonus 	= BonusController.GetBonusByType (BonusType.Shield);
		explosionBonus 	= BonusController.GetBonusByType (BonusType.Explosion);
		int h 			= (healthBonus.isEnable) ? 1 : 0;
		int s 			= (shieldBonus.isEnable) ? 1 : 0;
		health 			= lifes;
		health 			+= h;
		health			+= s;
		speed 			= moveSpeed;
		findMoveTarget();

		// checkDistance starts itself again after each run, so the check keeps repeating for the
		// object's lifetime.
		StartCoroutine (checkDistance());
	}
	public bool grab(Transform hand){
		mAnimator.SetTrigger ("Hit");
		// Returns true only when this grab drops health to 0, after which the character follows
		// hand in Catched; otherwise it just takes the hit.
		health--;

		if (health <= 0) {
			if(explosionBonus.isEnable){
				explosion();
			}
			health = 0;
			grabHand = hand;
			circleFX.SetActive(false);
			AudioController.PlaySound(screamSFX, 0);
			switchState(State.Catched);
			return true;
		}
		return false;
	}
	public void hit(int value = 1){
		mAnimator.SetTrigger ("Hit");
		// value defaults to 1; any drop to 0 or below clamps health at 0 and moves straight to
		// Death.
		health -= value;

		if (health <= 0) {
			health = 0;
			if(explosionBonus.isEnable){
				explosion();
			}
			circleFX.SetActive(false);
			AudioController.PlaySound(screamSFX, 0);
			switchState(State.Death);
		}
	}
	public void adjustFear(float value){
		fear += value;

		// Fear saturates at 1 and triggers panic and flight to the farthest spawn point; at 0 it
		// clears panic and returns to Idle, and values in between only change the stored level.
		if (fear >= 1) {
			fear = 1;
			isPanic = true;
			switchState(State.Panic);
			AudioController.PlaySound(panicSFX, 0);
			findPanicTarget();
		} else if (fear <= 0) {
			fear = 0;
			isPanic = false;
			switchState(State.Idle);
		}
	}
	public void explosion(){
		GameObject effect = Instantiate (explosionFX, mTransform.position, mTransform.rotation);
		Destroy (effect, 1);

		if (EnemyController.Enemies != null) {
			foreach (EnemyController enemy in EnemyController.Enemies) {
				float distance = Vector3.Distance(mTransform.position, enemy.transform.position);
				// Enemies within 5 units take 10000 damage, while every zombie in the list is hit
				// with no distance check.
				if(distance <= explodeRadius){
					enemy.hit(10000);
				}
			}
		}

		if (ZombieController.Zombies != null) {
			foreach (ZombieController zombie in ZombieController.Zombies) {
				zombie.hit(10000, true);
			}
		}
	}
	public void release(){
		// Goes straight to Move toward the farthest spawn point; with isPanic set, arriving there
		// leads to Death.
		isPanic = true;
		findPanicTarget ();
		switchState (State.Move);
	}

	/*
	 * Private methods
	 */
	private void switchState(State _state){
		// Clears the movement and shooting animator values and inRange first, so a new state never
		// sees the previous range result until checkDistance runs again.
		mAnimator.SetFloat ("Speed", 0);
		mAnimator.SetBool ("Shoot", false);
		inRange = false;

		state = _state;
		switch (state) {
		case State.Idle:
			mAnimator.SetFloat ("Speed", 0);
			break;
		case State.Move:
			mAnimator.SetFloat ("Speed", speed);
			break;
		case State.Catched:
			mAnimator.SetTrigger ("Catch");
			break;
		case State.Panic:
			mAnimator.SetTrigger ("Panic");
			break;
		case State.Death:
			mAnimator.SetTrigger ("Death");
			break;
		}
	}

	private void idle(){
		if (isIdle == false) {
			isIdle = true;
		}
		mAnimator.SetFloat("Fear", fear);
	}
	private void move(){
		mTransform.LookAt (target);
		mTransform.Translate (Vector3.forward * speed * Time.deltaTime, Space.Self);
	}
	private void catched(){
		if (isGrab == false) {
			isGrab = true;
			isIdle = false;
		}
		if (grabHand != null) {
			Vector3 pos = grabHand.position;
			// Hangs the body below the hand by half its renderer height; a destroyed hand compares
			// equal to null in Unity, which sends the character to Death.
			pos.y -= mRenderer.bounds.size.y / 2;
			mTransform.position = pos;
		} else {
			switchState(State.Death);
		}
	}
	private void death(){
		// Runs once: it schedules destruction after 3 s and plays lastSFX if the character
		// panicked or was grabbed, otherwise screamSFX; every step also sinks the body at 0.5
		// units per second.
		if (isDead == false) {
			isDead = true;
			Destroy(gameObject, 3);
			if(isPanic || isGrab){
				AudioController.PlaySound(lastSFX, 0);
			}else{
				AudioController.PlaySound(screamSFX, 0);
			}
		}
		mTransform.Translate (Vector3.down * destroyDelta * Time.deltaTime, Space.Self);
	}
	private void panic(){
		if (isPanic == false) {
			isPanic = true;
			isIdle = false;
			AudioController.PlaySound(screamSFX, 0);
		}
	}

	private void updateState(){
		switch (state) {
		case State.Idle:
			// Idle leaves for Move while a target exists or while inRange is false, which holds
			// right after any switchState.
			if (target != null) {
				switchState (State.Move);
			} else if(inRange == false){
				switchState (State.Move);
			} else {
				idle ();
			}
			break;

		case State.Move:
			if (target == null) {
				switchState(State.Idle);
			} else if (inRange == true) {
				// Arrival clears the target; a panicking character that reaches its spawn point
				// dies.
				target = null;
				if(isPanic == false){
					switchState(State.Idle);
				}else{
					switchState(State.Death);
				}
			} else {
				move ();
			}
			break;

		case State.Catched:
			catched ();
			break;

		case State.Panic:
			// With no target to flee to, panic ends in Death; when out of range, the character
			// starts moving.
			if (target == null) {
				switchState (State.Death);
			} else if (inRange == false) {
				switchState (State.Move);
			} else {
				panic ();
			}
			break;
			
		case State.Death:
			death ();
			break;
		}
	}

	private void findPanicTarget(){
		Spawn[] points = LevelController.GetSpawnPoints ();
		target = null;
		if (points == null || points.Length == 0)
			return;

		// Picks the spawn point farthest from the character; target stays null if there are none.
		float distance = 0;
		foreach (Spawn point in points) {
			float dis = Vector3.Distance(mTransform.position, point.transform.position);
			if(dis > distance){
				distance = dis;
				target = point.transform;
			}
		}
	}
	private void findMoveTarget(){
		Target[] targets = LevelController.GetFreeTargetPoints ();
		target = null;
		if (targets == null || targets.Length == 0)
			return;
		
		// Picks the nearest free target point and claims it with SetCharacter; GetFreeTargetPoints
		// leaves out points whose GetCharacter() is not null.
		float distance = float.PositiveInfinity;
		Target charTarget = null;
		foreach (Target t in targets) {
			float dis = Vector3.Distance(mTransform.position, t.transform.position);
			if(dis < distance){
				charTarget = t;
				distance = dis;
				target = t.transform;
			}
		}
		if (charTarget != null) {
			charTarget.SetCharacter(this);		
		}
	}
	public bool checkHit(){
		Ray ray 				= new Ray( transform.position, transform.forward );
        // Casts an unlimited ray along the current facing and returns true if any hit carries the
        // Enemy or Zombie tag.
        RaycastHit[] hits 		= Physics.RaycastAll( ray, Mathf.Infinity);

        foreach ( RaycastHit h in hits ) {
			if(h.transform.CompareTag("Enemy") || h.transform.CompareTag("Zombie")){
				return true;
			}
		}
		return false;
	}
	public bool checkShoot(){
		// Uses the same conditions as the guards at the top of shoot, without the weapon check.
		return (isDead == false && isGrab == false && isPanic == false && isIdle == true);
	}
	public void switchWeapon(){
		WeaponItem item = WeaponController.GetRatedWeapon ();
		if (item != null) {
			switchWeapon (item.type);
		}
	}
	public void switchWeapon(WeaponType type){
		foreach (Weapon w in weapons) {
			w.gameObject.SetActive(false);
		}
		// weapons is indexed by the WeaponType's integer value, so its order must match the enum.
		weapon				= weapons[(int)type];
		weapon.gameObject.SetActive(true);
		Debug.LogFormat("===== Weapon activate: {0}", weapon.gameObject.name);

		// Sets the animator's Weapon parameter to 0 for Pistol, Revolver and Uzi and to 1 for
		// Shootgun, Riffle and Minigun; other types leave it unchanged.
		switch (type) {
		case WeaponType.Pistol:
		case WeaponType.Revolver:
		case WeaponType.Uzi:
			mAnimator.SetFloat ("Weapon", 0);
			break;
		case WeaponType.Shootgun:
		case WeaponType.Riffle:
		case WeaponType.Minigun:
			mAnimator.SetFloat ("Weapon", 1);
			break;
		default:
			return;
		}
	}
	public void shoot(Vector3 position){
		if (isDead)		return;
		if (isGrab)		return;
		if (isIdle == false)		return;
		if (isPanic)	return;
		if (weapon == null)		return;

		mTransform.LookAt(position, Vector3.up);
		mAnimator.SetTrigger ("Shoot");
		// Keeps only the yaw, so the body stays upright when the aim point is above or below it.
		Vector3 r 					= mTransform.rotation.eulerAngles;
		r.x 						= 0;
		r.z 						= 0;
		mTransform.rotation 		= Quaternion.Euler (r);

		// Only a ready weapon changes fear: a hit on an enemy or zombie lowers it by 0.05 and a
		// miss raises it by 0.2, so about five straight misses from calm cause panic. An unready
		// weapon plays its clip sound instead, and weapon.shoot is called in both cases.
		if (weapon.isReadyToShoot ()) {
			if(checkHit()){
				adjustFear(-0.05f);
			}else{
				adjustFear(0.2f);
			}
		} else {
			AudioController.PlaySound(weapon.clipSFX, 0);
		}

		weapon.shoot (position);
	}

	private IEnumerator checkDistance(){
		yield return new WaitForSeconds (checkTime);
		inRange = true;
		if (target != null) {
			float distance = Vector3.Distance (mTransform.position, target.transform.position);
			// The sign sound plays once per character, the first time its target is within 1 unit.
			if(isSign == false && distance <= signDistance){
				isSign = true;
				AudioController.PlaySound(signSFX, 0);
			}
			inRange = (distance <= closeDistance);
		}
		StartCoroutine (checkDistance ());
	}
	
	/*
	 * Системные методы
	 */
	void Awake () {
		mRenderer 			= GetComponentInChildren<Renderer>();
		mTransform 			= GetComponent<Transform>();
		mAnimator 			= GetComponent<Animator>();
	}
	void OnEnable(){
		if (Characters == null) {
			Characters = new List<PersonController> ();
		}
		Characters.Add (this);
	}
	void OnDisable(){
		Characters.Remove (this);
	}

	void FixedUpdate () {
		updateState ();
	}
}
