/*
 * Base for enemies: subclasses supply CalcMovement and Attack, while this class holds health,
 * armor, speed and the player reference and handles being hit. TakeDamage sets DAMAGED, subtracts
 * armor-reduced damage, pushes the body away from the player and starts two coroutines. Knockback
 * later stops the push and makes the body kinematic again. DamageTaken swaps in the flash
 * material, then restores the default one and sets MOVING. TakeDamage and DamageTaken depend on
 * the rigidbody, renderer, player and both materials that Start fills in.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class Enemy : MonoBehaviour
{
    [SerializeField] public float Damage;
    [SerializeField] public float ArmorModifier;
    [SerializeField] public State State;
    [SerializeField] public Rigidbody2D _rb;
    [SerializeField] public GameObject Player;
    [SerializeField] public float Speed;
    [SerializeField] public float MaxHealth;
    public float CurrentHealth { get; set; }

    public float FlashDuration = 0.5f;

    [SerializeField] private float _knockBackForce = 10;
    [SerializeField] private float _knockBackTime = 4;

    private SpriteRenderer _spriteRenderer;

    public bool UseScreenShake;

    public virtual void Start()
    {
        if (_rb == null)
        {
            _rb = GetComponent<Rigidbody2D>();
        }

        _spriteRenderer = GetComponent<SpriteRenderer>();

        CurrentHealth = MaxHealth;

        if (Player == null)
        {
            Player = GameObject.FindGameObjectWithTag("Player");
        }


        _flashMat = Resources.Load("WhiteFlash", typeof(Material)) as Material;
        _defaultMat = _spriteRenderer.material;
    }

    public virtual void OnDeath()
    {
        Destroy(gameObject);
    }

    public virtual void TakeDamage(float damage)
    {
        // ArmorModifier is a percentage: 20 damage against 25 armor removes 20 × 0.75 = 15 health.
        // The DAMAGED check ignores further hits until DamageTaken sets MOVING.
        if (State != State.DAMAGED)
        {
            State = State.DAMAGED;

            if (ArmorModifier > 0)
            {
                CurrentHealth -= damage * (1 - (ArmorModifier / 100));
            }
            else
            {
                CurrentHealth -= damage;
            }

            if (CurrentHealth <= 0)
            {
                State = State.DEAD;
            }

            // The body must be non-kinematic for the impulse below to move it.
            _rb.isKinematic = false;

            Vector2 direction = transform.position - Player.transform.position;
            direction = direction.normalized * _knockBackForce;

            _rb.AddForce(direction, ForceMode2D.Impulse);

            StartCoroutine(nameof(Knockback));

            StartCoroutine(nameof(DamageTaken));
        }
    }

    public virtual void Move(Vector2 direction)
    {
        _rb.MovePosition((Vector2)transform.position + (direction * Speed * Time.deltaTime));
    }

    private IEnumerator Knockback()
    {
        // After _knockBackTime seconds, stops the push and returns the body to kinematic.
        yield return new WaitForSeconds(_knockBackTime);
        _rb.velocity = Vector2.zero;
        _rb.isKinematic = true;
    }

    private Material _flashMat;
    private Material _defaultMat;

    public virtual IEnumerator DamageTaken()
    {
        _spriteRenderer.material = _flashMat;

        yield return new WaitForSeconds(FlashDuration);

        _spriteRenderer.material = _defaultMat;
        State = State.MOVING;
    }

    public abstract void CalcMovement();

    public abstract void Attack();
}
