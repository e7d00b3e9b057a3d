/*
 * Plays the attack sound and raises the static hitEvent when something enters this trigger. The
 * nowHit latch lets only the first entry fire until a collider leaves; the collision callbacks do
 * nothing.
 */
using UnityEngine;

public class EnemyCollider : MonoBehaviour
{
    public delegate void EnemyHitEvent();
    public static event EnemyHitEvent hitEvent;
    bool nowHit = false;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll != null)
        {
        }
    }

    void OnCollisionStay2D(Collision2D coll)
    {
        if (coll != null)
        {
        }
    }
    void OnCollisionExit2D(Collision2D coll)
    {
        if (coll != null)
        {
        }
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll != null)
        {
            if (!nowHit)
            {
                nowHit = true;
                // Sound and event both need a subscriber; with none, nowHit is still set and waits
                // for an exit.
                if (hitEvent != null)
                {
                    SoundControl.Attack();
                    hitEvent();
                }
            }
        }
        
    }

    void OnTriggerStay2D(Collider2D coll)
    {
        if (coll != null)
        {
        }
    }
    void OnTriggerExit2D(Collider2D coll)
    {
        if (coll != null)
        {
            nowHit = false;
        }
    }
    
}
