/*
 * Base projectile. Update moves it along its local up axis at speed and destroys it once lifeTime
 * reaches zero. A trigger hit damages Enemies or Box objects, and the bullet is destroyed unless
 * the other object is a PlayerBullet.
 */
using UnityEngine;


public abstract class Bullet : MonoBehaviour
{
    [SerializeField] public float Damage = 1f;
    [SerializeField] public float speed = 8f;
    [SerializeField] public float lifeTime = 1.5f;

    
    public virtual void Start()
    {
        Physics2D.IgnoreLayerCollision(8,9);
    }

    public virtual void Update()
    {
        transform.Translate(Vector3.up * speed * Time.deltaTime);
        lifeTime -= Time.deltaTime;
        if(lifeTime <= 0)
        {
            Destroy(gameObject);
        }
    }
    public virtual void OnTriggerEnter2D(Collider2D other) {
        if (other.gameObject.tag == "Enemies" || other.gameObject.tag == "Box")
        {
            // Box objects take this branch too, so they also need an Enemy component.
            other.gameObject.GetComponent<Enemy>().SendMessage("TakeDamage", Damage);
        }
        if (other.gameObject.tag != "PlayerBullet") {
            Destroy(gameObject);
        }
    }
    
}
