/*
 * Runs one zombie as a state machine. Update moves it through Idle, Attack, Move and Death each
 * frame. Two coroutines that restart themselves every half second pick the nearest eligible
 * character and check whether it is in attack range. Enabled zombies join the static Zombies list
 * and leave it when disabled. hit lowers health and switches to Death at zero. Death pays money,
 * experience and score to LevelController once, then sinks the body until it is destroyed after
 * three seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ZombieController : MonoBehaviour
{
	#region Variables
	
	private const float destroyDelta = 0.25f;
	private const float attackDistance = 2.5f;
	private const float attackTime = 2.5f;
	private const float checkTime = 0.5f;

	public static List<ZombieController> Zombies;

	public enum State
	{
		Idle,
		Attack,
		Move,
		Death
	}
	
	State state = State.Idle;
	
	Animator mAnimator;
	Transform mTransform;

	[SerializeField]
	private float speed = 1.0f;
	[SerializeField]
	private int health = 1;
	[SerializeField]
	private int damage = 1;
	[SerializeField]
	private int money;
	[SerializeField]
	private int score;
	[SerializeField]
	private int exp;

	PersonController target;
	
	float attackTimer;
	public bool isDead;
	bool inRange;

	#endregion

	#region Methods
	public static void Reset()
	{
		if (ZombieController.Zombies != null)
		{
			foreach (var zombie in ZombieController.Zombies.ToArray())
			{
				Destroy(zombie.gameObject);
			}

			// The list is cleared at once because Destroy takes effect later in the frame;
			// OnDisable's Remove then finds nothing and does no harm.
			ZombieController.Zombies.Clear();
		}
	}
	
	public void init ()
	{
		// Starting the timer full lets the first attack fire as soon as the zombie is in range.
		attackTimer = attackTime;
		
		findTarget ();
		StartCoroutine (checkTarget ());
		StartCoroutine (checkDistance ());
	}
	
	public void hit(int value = 1, bool ignoreDead = false)
	{
		// With ignoreDead set, a dead zombie still takes damage; health is clamped at zero either
		// way.
		if (!ignoreDead &&
		    this.isDead)
		{
			return;
		}

		health -= value;

		// For example, health 3 hit for 5 drops to 0 and switches to Death.
		if (this.health <= 0)
		{
			this.health = 0;
			switchState (State.Death);
		}
	}

	public void attackTarget()
	{
		if (this.target == null)
		{
			return;
		}

		this.target.hit (this.damage);

		Debug.Log ("Hit from animation");
	}

	void switchState (State _state)
	{
		this.state = _state;
		
		// Each state change stops the walk animation; move sets Speed again on its next frame.
		mAnimator.SetFloat ("Speed", 0.0f);
	}
	
	void idle ()
	{
		// Idle
		mAnimator.SetFloat ("Speed", 0.0f);
	}
	
	void attack ()
	{
		// Attack
		if (attackTimer >= attackTime)
		{
			// Resetting the timer limits attacks to one per attackTime, which is 2.5 s.
			attackTimer = 0;
			
			mAnimator.SetFloat ("AttackValue", UnityEngine.Random.value);
			mAnimator.SetTrigger ("Attack");
		}
	}
	
	void move ()
	{
		mAnimator.SetFloat ("Speed", this.speed);
		mTransform.LookAt (target.transform);
		mTransform.Translate (Vector3.forward * this.speed * UnityEngine.Time.deltaTime, Space.Self);
	}
	
	void dead ()
	{
		// isDead guards the one-time rewards, destroy timer and death animation; later frames only
		// sink the body.
		if (!isDead)
		{
			isDead = true;
			
			LevelController.AdjustMoneyCount(this.money);
			LevelController.AdjustExpCount(this.exp);
			LevelController.AdjustScoreCount(this.score);

			Destroy(gameObject, 3.0f);
			
			mAnimator.SetFloat ("DeathValue", UnityEngine.Random.value);
			mAnimator.SetTrigger ("Death");
		}
		
		this.mTransform.Translate (Vector3.down * destroyDelta * UnityEngine.Time.deltaTime, Space.Self);
	}
	
	void updateState ()
	{
		// The timer runs in every state, so a zombie arriving from Move can usually attack at
		// once.
		this.attackTimer += UnityEngine.Time.deltaTime;
		
		switch (state)
		{
		case State.Idle:
			
			if (target != null)
			{
				switchState (State.Attack);
			}
			else
			{
				idle ();
			}

			break;
			
		case State.Attack:

			// Checking target first matters because checkDistance reports inRange as true when
			// there is no target.
			if (target == null)
			{
				switchState (State.Idle);
			}
			else if (!inRange)
			{
				switchState (State.Move);
			}
			else
			{
				attack ();
 			}
			
			break;
			
		case State.Move:
			
			if (target == null)
			{
				switchState (State.Idle);
			}
			else if (inRange)
			{
				switchState (State.Attack);
			}
			else
			{
				move ();
			}
			
			break;

		case State.Death:

			dead();

			break;
		}
	}
	
	void findTarget ()
	{
		target = null;
		
		if (PersonController.Characters == null ||
		    PersonController.Characters.Count == 0)
		{
			return;
		}
		
		float minValue = Mathf.Infinity;
		
		foreach (var item in PersonController.Characters)
		{
			// Only alive, ungrabbed, idle characters are candidates; because of <=, a tie goes to
			// the later one in the list.
			if (item.isDead ||
			    item.isGrab ||
			    !item.isIdle)
			{
				continue;
			}
			
			float distance = Vector3.Distance (mTransform.position, item.transform.position);
			
			if (distance <= minValue)
			{
				minValue = distance;
				target = item;
			}
		}
	}
	
	IEnumerator checkTarget ()
	{
		// Each run waits, works, then starts a fresh copy of itself, repeating until the
		// GameObject is deactivated or destroyed.
		yield return new WaitForSeconds (checkTime);
		
		findTarget ();
		StartCoroutine (checkTarget ());
	}
	
	IEnumerator checkDistance ()
	{
		yield return new WaitForSeconds (checkTime);

		inRange = true;
		
		if (this.target != null)
		{
			float distance = Vector3.Distance (mTransform.position, target.transform.position);
			// For example, 2.4 units is in range and 2.6 units is not.
			inRange = distance <= attackDistance;
		}
		
		StartCoroutine (checkDistance ());
	}

	void Awake ()
	{
		this.mTransform = GetComponent<Transform>();
		this.mAnimator = GetComponent<Animator> ();
	}
	
	void OnEnable()
	{
		if (ZombieController.Zombies == null)
		{
			// The list is created on first use and shared by all zombies.
			ZombieController.Zombies = new List<ZombieController>();
		}

		ZombieController.Zombies.Add (this);
	}

	void OnDisable()
	{
		ZombieController.Zombies.Remove (this);
	}
	
	// Use this for initialization
	void Start ()
	{
		// init runs from Start, so the components cached in Awake already exist.
		init ();
	}
	
	// Update is called once per frame
	void Update ()
	{
		updateState ();
	}

	#endregion
}
