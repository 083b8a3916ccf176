/*
 * Launches a physics object once: init scales the given speeds, spins it with equal torque on all
 * three axes and pushes it along its forward direction, and Start destroys it after one second.
 * Awake caches the components that init uses.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody), typeof(BoxCollider))]
public class Shell : MonoBehaviour 
{
	#region Variables

	private const float speedModifier = 100.0f;
	private const float rotateModifier = 360.0f;
	private const float lifeTime = 1.0f;

	private Transform mTransform;
	private Rigidbody mRigidbody;

	private float _moveSpeed;
	private float _rotateSpeed;

	#endregion

	#region Methods

	public void init (float moveSpeed, float rotateSpeed)
	{
		// For example, moveSpeed 2 gives a force of 200, and rotateSpeed 0.5 gives a torque of 180
		// on each axis.
		this._moveSpeed = moveSpeed * speedModifier;
		this._rotateSpeed = rotateSpeed * rotateModifier;

		this.mRigidbody.AddTorque (this._rotateSpeed, this._rotateSpeed, this._rotateSpeed);
		this.mRigidbody.AddForce (this.mTransform.forward * this._moveSpeed);
	}

	void Awake ()
	{
		this.mTransform = GetComponent<Transform>();
		this.mRigidbody = GetComponent<Rigidbody> ();
	}
	
	// Use this for initialization
	void Start () 
	{
		Destroy (this.gameObject, lifeTime);
	}

	#endregion
}
