/*
 * Drives one enemy through a small state machine run from FixedUpdate. The enemy walks to the
 * nearest idle character, plays a timed grab, then heads back to its spawn point, where it dies;
 * it also dies early when hit brings its health to zero. updateState dispatches on state, and idle
 * picks the next state from isGrab and checkDistance. A chain of three coroutines times the grab
 * and hands control back to Idle. Every enabled enemy sits in the static Enemies list, which Reset
 * empties.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EnemyController : MonoBehaviour {
	private const float closeDistance = 0.1f;
	private const float takeDistance  = 2.0f;
	private const float moveSpeed     = 2.0f;
	private const int   lifes         = 1;
	private const float destroyDelta  = 0.25f;
	
	/// <summary>
	/// Seconds between the Grab animation trigger and the grab call; also passed along with dropSFX
	/// when the enemy dies outside a grab.
	/// </summary>
	private const float grabTime  = 0.7f;
	private const float checkTime = 0.1f;
	
	public enum State {
		Idle = 0, Move, Grab, Death
	}

	/// <summary>
	/// Shared registry filled by OnEnable and drained by OnDisable and Reset.
	/// </summary>
	public static List<EnemyController> Enemies;
	public              State           state;

	private Animator  mAnimator;
	private Transform mTransform;
	/// <summary>
	/// Spawn point captured in Awake; the enemy walks back here after a grab or when no target is
	/// left.
	/// </summary>
	private Vector3   mStartPosition;
	
	public AudioClip laughSFX;
	public AudioClip screamSFX;
	public AudioClip dropSFX;

	[SerializeField] private PersonController grabTarget;
	[SerializeField] private Vector3?         moveTarget;
	[SerializeField] private Transform        grabHand;
	[SerializeField] private int              health;
	[SerializeField] private int              exp;
	[SerializeField] private int              score;
	[SerializeField] private int              money;

	private float grabDistance;
	private float speed;
	private float checkTimer;
	
	public bool isDead;
	/// <summary>
	/// Set once a grab starts or the enemy gives up on targets; from then on checkDistance uses
	/// closeDistance and idle leads to Death instead of Grab.
	/// </summary>
	public bool isGrab;

	////////////////////////////////////////////
	public static void Reset() {
		if (Enemies != null) {
			for (int i = 0; i < Enemies.Count; i++) {
				Destroy(Enemies[i].gameObject);
			}
			Enemies.Clear();
		}
	}

	////////////////////////////////////////////
	public void init() {
		BonusItem bonus = BonusController.GetBonusByType(BonusType.Radius);
		// Example: with the Radius bonus enabled grabDistance becomes 2.0 * 0.1 = 0.2, otherwise
		// it stays 2.0.
		float k = (bonus != null && bonus.isEnable) ? closeDistance : 1.0f;

		grabDistance = takeDistance * k;
		speed        = moveSpeed;
		
		findGrabTarget();
		if (grabTarget != null) moveTarget = grabTarget.transform.position;
		else                    moveTarget = mStartPosition;
	}

	////////////////////////////////////////////
	public void hit(int value = lifes) {
		// Rewards are paid in the call that reaches zero; dead then runs on the next physics tick.
		if (isDead) return;

		health -= value;
		if (health <= 0) {
			health = 0;

			LevelController.AdjustMoneyCount(money);
			LevelController.AdjustScoreCount(score);
			LevelController.AdjustExpCount(exp);

			switchState(State.Death);
		}
	}

	////////////////////////////////////////////
	private void switchState(State _state) {
		// Once isDead is set, state stays at Death.
		if (isDead) return;

		state = _state;
		switch (state) {
			case State.Idle:
				break;
			case State.Move:
				break;
			case State.Grab:
				break;
			case State.Death:
				mAnimator.SetTrigger("Death");
				break;
		}
	}

	////////////////////////////////////////////
	private void idle() {
		bool closeTarget = checkDistance();
		
		// While grabbing or returning, moveTarget is the start point, so arriving there ends in
		// Death; otherwise arriving at a target starts a grab.
		if (isGrab) {
			if (closeTarget)
				switchState(State.Death);
			else
				switchState(State.Move);
		}
		else {
			
			if (closeTarget)
				switchState(State.Grab);
			else
				switchState(State.Move);
		}
	}

	////////////////////////////////////////////
	private void move() {

		// When the target can no longer be grabbed and no replacement is found, the enemy gives up
		// and walks back to its start.
		if (!isGrab && !checkGrabTarget()) {
			isGrab = true;
			moveTarget = mStartPosition;
		}

		if (checkDistance()) return;

		mTransform.LookAt((Vector3) moveTarget);
		// Time.deltaTime inside FixedUpdate equals the fixed time step, so speed is in units per
		// second.
		mTransform.Translate(Vector3.forward * speed * Time.deltaTime, Space.Self);
	}

	////////////////////////////////////////////
	private void grab() {
		// Guard so the coroutine chain starts once; Grab ticks then do nothing until _endGrab
		// switches to Idle.
		if (!isGrab) {
			isGrab = true;
			
			StartCoroutine(_startGrab());
		}
	}

	////////////////////////////////////////////
	private void dead() {
		if (!isDead) {
			isDead = true;
			
			// Sounds play only for an enemy killed before it started a grab.
			if(!isGrab) {
				AudioController.PlaySound(screamSFX);
				AudioController.PlaySound(dropSFX, grabTime);
			}
			
			mAnimator.SetFloat("DeathValue", UnityEngine.Random.value);
			
			Destroy(gameObject, 3.0f);
		}
		
		// Runs on every Death tick, sinking the body by destroyDelta units per second until the
		// delayed Destroy removes it.
		mTransform.Translate(Vector3.down * destroyDelta * Time.deltaTime, Space.Self);
		
	}

	////////////////////////////////////////////
	private bool checkDistance() {
		if (moveTarget == null) return false;

		// Example: approaching a target with grabDistance 2.0, a distance of 1.5 counts as close;
		// returning to the start needs 0.1 or less.
		float closeDistance = (!isGrab && grabTarget != null) ? grabDistance : EnemyController.closeDistance;
		float distance      = Vector3.Distance(mTransform.position, (Vector3) moveTarget);

		return distance <= closeDistance;
	}

	////////////////////////////////////////////
	private void updateState() {
		switch (state) {
			case State.Idle:
				idle();
				break;
			case State.Move:
				// Arrival switches to Idle, which picks Grab or Death on the next tick.
				if (checkDistance()) { switchState(State.Idle); return; }
				move();
				break;
			case State.Grab:
				grab();
				break;
			case State.Death:
				dead();
				break;
		}
	}

	////////////////////////////////////////////
	private bool checkGrabTarget() {
		if (isGrab) return false;

		// checkTimer is not reset here, so after the first checkTime seconds the target is
		// re-checked on every call.
		checkTimer += Time.deltaTime;
		if (checkTimer >= checkTime && !canGrabTarget()) return findGrabTarget();
		
		return true;
	}

	////////////////////////////////////////////
	private bool findGrabTarget() {
		grabTarget = null;

		if (PersonController.Characters == null || PersonController.Characters.Count == 0) return false;

		float        minDistance = Single.PositiveInfinity;
		foreach (PersonController character in PersonController.Characters) {
			// Dead, already grabbed and non-idle characters are skipped; isPanic is checked only
			// later by canGrabTarget.
			if(character.isDead || character.isGrab || !character.isIdle) continue;
			
			float distance = Vector3.Distance(mTransform.position, character.transform.position);
			if (distance < minDistance) {
				minDistance = distance;
				grabTarget = character;
				moveTarget = grabTarget.transform.position;
			}
		}

		return (grabTarget != null);
	}

	////////////////////////////////////////////
	private bool canGrabTarget() {
		return grabTarget != null
			&& !grabTarget.isPanic
			&& !grabTarget.isDead
			&& !grabTarget.isGrab
			&& grabTarget.isIdle;
	}

	////////////////////////////////////////////
	private System.Collections.IEnumerator _startGrab() {
		if (!isDead && canGrabTarget()) {
			mAnimator.SetTrigger("Grab");
		}

		// WaitForSeconds uses scaled time, so a timeScale of 0 holds the grab here.
		yield return new WaitForSeconds(grabTime);
		StartCoroutine(_grab());
	}

	////////////////////////////////////////////
	private System.Collections.IEnumerator _grab() {
		yield return new WaitForEndOfFrame();

		// The target is checked again after the delay; a grab call that returns false plays the
		// scream.
		if (!isDead && canGrabTarget() && !grabTarget.grab(grabHand))
			AudioController.PlaySound(screamSFX);
		
		StartCoroutine(_endGrab());
	}

	////////////////////////////////////////////
	private System.Collections.IEnumerator _endGrab() {
		yield return new WaitForEndOfFrame();

		moveTarget = mStartPosition;
		switchState(State.Idle);
	}
	
	
	////////////////////////////////////////////
	void Awake() {
		mTransform = GetComponent<Transform>();
		mAnimator  = GetComponent<Animator>();

		mStartPosition = mTransform.position;
	}

	////////////////////////////////////////////
	void Start() {
		init();
	}

	////////////////////////////////////////////
	void OnEnable() {
		if (Enemies == null) Enemies = new List<EnemyController>();
		Enemies.Add(this);
	}

	////////////////////////////////////////////
	void OnDisable() {
		Enemies.Remove(this);
	}

	////////////////////////////////////////////
	private void FixedUpdate() {
		updateState();
	}
}
