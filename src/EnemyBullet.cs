/*
 * Enemy projectile that damages only the Player. It passes through Enemies and BossBullet objects
 * and is destroyed by any other trigger contact.
 */
using UnityEngine;

public class EnemyBullet : Bullet
{
    public override void OnTriggerEnter2D(Collider2D other) {
        switch (other.gameObject.tag)
        {
            case "Player":
            other.gameObject.SendMessage("TakeDamage", Damage);
            Destroy(gameObject);
            break;
            case "Enemies":
            break;
            case "BossBullet":
            break;
            default:
            Destroy(gameObject);
            break;
        }

    }
}
