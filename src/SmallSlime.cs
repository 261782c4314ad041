/*
 * Drives a small slime enemy that chases the player, attacks on contact and backs away afterwards.
 * Update picks the state from the distance to the player and, while moving, the direction toward
 * them. FixedUpdate then applies that direction through Move or Attack. The trigger callbacks and
 * the BackUpTimer coroutine share the _collided flag, which decides whether the slime advances or
 * retreats.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SmallSlime : Enemy
{
	[SerializeField]
    private int _minDist = 10;
    [SerializeField]
	private int _maxDist = 6;
    [SerializeField]
    private float _attackDelay;
	private float _timeOfAttack;
	private bool _collided;
	private Vector2 _movement;

	Animator animator;
	void Awake()
	{
		animator = GetComponent<Animator>();
	}
	public void Update()
	{
        CheckDistance();


        // The direction is recalculated only in MOVING, so ATTACKING keeps using the last
        // direction computed.
        switch (State){
            case State.DEAD:
				OnDeath();

                break;
            case State.MOVING:
                CalcMovement();
                break;
		}

		animator.SetFloat("Speed", _movement.sqrMagnitude);
		animator.SetFloat("Horizontal", _movement.x);
	}

	void FixedUpdate()
	{
        switch (State)
        {
			case State.DEAD:
				OnDeath();
				break;
			case State.MOVING:
				// While _collided is set, the slime moves away from the player until BackUpTimer
				// clears the flag.
				if (!_collided)
				{
                    Move(_movement);
				}
				else
				{
					Move(-1 * _movement);
				}
                break;
            case State.ATTACKING:
                Attack();
                break;
            case State.DAMAGED:
                break;
            default:
                break;
        }
	}
	public override void Attack()
	{
		_rb.isKinematic = false;
		if (_collided)
		{

			// With _attackDelay 1 and the last hit at 3.0 s, the next hit can land only after 4.0
			// s. Until then the slime is pushed back at twice its movement.
			if (Time.time > _timeOfAttack + _attackDelay)
			{
				Player.SendMessage("TakeDamage", Damage);
				_timeOfAttack = Time.time;
			}
			else
            {
				Move(-_movement * 2.0f);
				_rb.isKinematic = true;
			}
		}
		else
			_rb.AddForce(_movement, ForceMode2D.Impulse);
	}
	public override void CalcMovement() 
	{
		Vector3 dir = Player.transform.position - transform.position;
		dir.Normalize();

		_movement = dir;
	}


	public void CheckDistance()
    {
        if (State != State.DEAD)
        {
            float dist = Vector2.Distance(transform.position, Player.transform.position);
            // At a distance of 8 from IDLE, 8 <= 10 and 8 > 6 give MOVING. At 12, a MOVING slime
            // stays MOVING, but an ATTACKING one becomes IDLE.
            if (dist <= _minDist || State == State.MOVING)
            {
                if (dist <= _maxDist)
                {
                    State = State.ATTACKING;
                }
                else
                {
                    State = State.MOVING;
                }
            }
            else
            {
                State = State.IDLE;
            }
        }
    }
	private void OnTriggerEnter2D(Collider2D collision)
	{
		string collidedTag = collision.gameObject.tag;
		if (collidedTag == "Player")
		{
			// A new contact cancels the timer that the last one started.
			StopCoroutine("BackUpTimer");
			_collided = true;
		}
		else if (collidedTag == "PlayerBullet")
		{
			TakeDamage(collision.gameObject.GetComponent<Bullet>().Damage);
			if (State == State.IDLE)
			{
				State = State.MOVING;
			}

		}
	}
	private void OnTriggerExit2D(Collider2D collision)
    {
		if (collision.gameObject.tag == "Player")
		{
			// _collided clears 0.9 s after contact ends, unless a new contact stops the timer
			// first.
			StartCoroutine("BackUpTimer");
		}
    }
    void ResetVelocity()
    {

		_rb.velocity = Vector2.zero;
		_rb.angularVelocity = 0.0f;
		_movement = new Vector2(0, 0);
    }
	public IEnumerator BackUpTimer()
	{
		yield return new WaitForSeconds(0.9f);

		_collided = false;

	}
	public override void Move(Vector2 direction)
	{
		// Facing left is a 180 degree turn about the y axis.
		if (direction.x < 0) 
		{
			transform.localRotation = Quaternion.Euler(0, 180, 0);	//rotation instead of flipX allows for the bullet rotation equation in Unit class to work
		}
		else
		{
			transform.localRotation = Quaternion.Euler(0, 0, 0);
		}
		base.Move(direction);
	} 
}
