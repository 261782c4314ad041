/*
 * A test enemy with three hit points. Each trigger contact with a collider tagged PlayerBullet
 * removes one and flashes the sprite. Once health reaches zero, the object is destroyed 1.7
 * seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyTestController : MonoBehaviour
{
    private int health;
    private SpriteRenderer spriteRenderer;

    void Start()
    {
        health = 3;
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    void Update()
    {
        
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "PlayerBullet")
        {
            EnemyHealthDown();
        }
    }

    void EnemyHealthDown()
    {
        health--;
        StartCoroutine(StunEnemy());
        if (health <= 0)
        {
            StartCoroutine(DestroyEnemy());
        }
    }

    IEnumerator DestroyEnemy()
    {
        yield return new WaitForSeconds(1.7f);
        Destroy(this.gameObject);
    }

    IEnumerator StunEnemy()
    {
        // Blinks fully transparent for 0.1 s, white for 0.2 s, transparent for 0.1 s, then stays
        // white.
        spriteRenderer.color = new Color(0f, 0f, 0f, 0f);
        yield return new WaitForSeconds(0.1f);
        spriteRenderer.color = Color.white;
        yield return new WaitForSeconds(0.2f);
        spriteRenderer.color = new Color(0f, 0f, 0f, 0f);
        yield return new WaitForSeconds(0.1f);
        spriteRenderer.color = Color.white;
    }
}
