/*
 * Damages what lies ahead in one instant test when init runs, then lets the visible projectile fly
 * until it passes the last point it hit. The test casts a ray along the bullet's forward direction
 * and damages up to the given number of living characters, enemies or zombies, nearest first.
 * FixedUpdate destroys the bullet once its distance to that point starts growing. Start also
 * destroys it after three seconds, so a bullet that hit nothing still disappears. Until init is
 * called, hit does nothing.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class Bullet : MonoBehaviour
{
	#region Variables

	private const float deathSeconds = 3.0f;

	private Transform mTransform;

	private int _damage;
	private int _targets;
	private float _lastDistance;
	private Vector3? _endPosition;
	private bool isInit;

	#endregion

	#region Methods

	public void init (int damage, int targets)
	{
		// Starting from infinity means the first distance FixedUpdate measures is always smaller,
		// so the bullet cannot be destroyed on its first step.
		_lastDistance = Mathf.Infinity;
		_damage = damage;
		_targets = targets;
		isInit = true;

		hit ();
	}

	bool hit ()
	{
		if (!isInit)
		{
			return false;
		}
		
		Ray ray = new Ray (transform.position, transform.forward);
		RaycastHit[] hits = Physics.RaycastAll (ray, Mathf.Infinity);
		// RaycastAll returns hits in no set order, so sorting nearest-first makes the target cap
		// apply to the closest objects.
		System.Array.Sort (hits, (a, b) => a.distance.CompareTo (b.distance));

		int count = 0;
		bool isHit = false;

		for (int index = 0; index < hits.Length; index++)
		{
			// Person
			if (hits[index].transform.CompareTag("Character") &&
			    count < _targets)
			{
				PersonController player = hits[index].transform.GetComponent<PersonController>();

				// Characters that are dead, grabbed or idle are skipped without using up one of
				// the allowed targets.
				if (player && 
				    !player.isDead &&
				    !player.isGrab &&
				    !player.isIdle)
				{
					this._endPosition = hits[index].point;
					player.hit(_damage);
					
					count++;
				}
				
				// Continuing past a tagged object lets the ray pass through it to later hits,
				// whether or not that object was damaged.
				continue;
			}

			// Enemies
			if (hits[index].transform.CompareTag("Enemy") &&
			   	count < _targets)
			{
				EnemyController enemy = hits[index].transform.GetComponent<EnemyController>();
				
				if (enemy && !enemy.isDead)
				{
					this._endPosition = hits[index].point;
					isHit = true;
					enemy.hit(_damage);

					count++;
				}
				
				continue;
			}

			if (hits[index].transform.CompareTag("Zombie") &&
			    count < _targets)
			{
				ZombieController zombie = hits[index].transform.GetComponent<ZombieController>();
				
				if (zombie && !zombie.isDead)
				{
					this._endPosition = hits[index].point;
					isHit = true;
					zombie.hit(_damage);
					
					count++;
				}
				
				continue;
			}
		}

		// This is true only when an enemy or zombie took damage; damaging a character leaves it
		// false.
		return isHit;
	}

	void Awake()
	{
		this.mTransform = GetComponent<Transform>();
	}

	// Use this for initialization
	void Start () 
	{
		Destroy(gameObject, deathSeconds);
	}

	void FixedUpdate ()
	{
		if (this._endPosition == null)
		{
			return;
		}

		Vector3 from = this.mTransform.position;
		Vector3 to = this._endPosition ?? Vector3.zero;
		float value = Vector3.Distance (from, to);

		// Distances such as 4, then 1, then 2 mean the bullet has passed the end point, so it is
		// removed.
		if (value > this._lastDistance)
		{
			Destroy (this.gameObject);
		}

		this._lastDistance = value;
	}
	#endregion
}
