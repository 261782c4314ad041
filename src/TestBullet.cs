/*
 * Bullet subclass that keeps every base behaviour without changes.
 */
using UnityEngine;

public class TestBullet : Bullet
{
    
}
