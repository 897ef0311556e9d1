/*
 * Places a pooled bonus coin at this marker's position once a delay has passed, and awards it when
 * the player or the puppy enters the marker's trigger. Initialize must run first to set the spawn
 * time. SpawnCoinIfNeeded is then polled with the current time and spawns at most once until
 * Initialize runs again. The spawned coin is held in bonusInstance, which OnTriggerEnter hands off
 * to its rise animation and Clear returns to its pool.
 */
using UnityEngine;
using SBS.Core;

[AddComponentMenu("Strawberry Shortcake/Bonuses/SpringFlowerCoin")]
[RequireComponent(typeof(SphereCollider))]
public class SpringFlowerCoin : MonoBehaviour
{
    public float timeOffset;
    protected float spawnTime;
    protected bool spawned;
    
    [System.NonSerialized] public GameObject bonusInstance = null;

    public void Initialize(float now, float oneOverSpeedFactor)
    {
        // The offset is scaled by the inverse speed factor, so a faster game spawns sooner: now
        // 10, timeOffset 2 and oneOverSpeedFactor 0.5 give spawnTime 11.
        spawnTime = now + timeOffset * oneOverSpeedFactor;
        spawned = false;
        Asserts.Assert(null == bonusInstance);
    }

    public void SpawnCoinIfNeeded(float now)
    {
        if (spawned)
        {
            return;
        }

        if (now >= spawnTime)
        {
            Asserts.Assert(null == bonusInstance);

            StrawberryPoolObject bonus = StrawberryTrack.Instance.Instantiate(StrawberryShortcake.StrawberryObjects.BonusCoin);
            bonusInstance = bonus.gameObject;

            bonusInstance.transform.position = transform.position;
            bonusInstance.transform.rotation = transform.rotation;

            // The coin receives these messages in a fixed order: placement first, then block
            // setup, then the pop animation.
            bonusInstance.SendMessage("PoolObject_AfterPlacing");
            bonusInstance.SendMessage("StrawberryBonus_AfterSetupBlockNode");
            bonusInstance.SendMessage("StartPopping");

            spawned = true;
        }
    }

    public void Clear()
    {
        if (bonusInstance != null)
        {
            StrawberryPoolObject pObj = bonusInstance.GetComponent<StrawberryPoolObject>();
            pObj.PoolCollection.Free(pObj);
            bonusInstance = null;
        }
    }

    private void OnTriggerEnter(Collider collider)
    {
        if (null == bonusInstance)
        {
            return;
        }

        // The coin increment is the current WateringCan boost value truncated to an int, so a
        // value of 2.7 awards 2.
        StrawberryBonus.BonusHit hitType = new StrawberryBonus.BonusHit { type = StrawberryBonus.Type.Coin, increment = (int)StrawberryBoostsManager.Instance.GetBoostValue(StrawberryBonus.Type.WateringCan) };

        // A puppy touching the coin credits the player object rather than the puppy itself.
        if (collider.gameObject.CompareTag("Puppy"))
        {
            StrawberryGame.Instance.player.gameObject.SendMessage("OnBonusHit", hitType);
        }
        else
        {
            Asserts.Assert(collider.gameObject.CompareTag("Player"));
            collider.gameObject.SendMessage("OnBonusHit", hitType);
        }

        bonusInstance.SendMessage("StartGoingUp", StrawberryBonus.Type.Coin);
        // Dropping the reference hands the coin over to its own animation. A later Clear will not
        // free it, and further triggers return early, so each coin is collected at most once.
        bonusInstance = null;
    }
    
    private void OnDrawGizmos()
    {
        Gizmos.DrawSphere(transform.position, 0.3f);
    }
}
