// Car collisions and damage for the player (has CarCtrl) and every cop.
using UnityEngine;

public class MyCollision : MonoBehaviour
{
    public int health = 1;

    private float closeDistance = 6f;
    private bool isPlayer;
    private bool dead;
    private bool god;
    private bool amok;
    private bool frozen;
    private bool shrunk;
    private CopAI copAI;
    private Rigidbody rb;
    private Vector3 origScale;

    void Awake()
    {
        // The presence of CarCtrl is what separates the player from cops throughout this class.
        isPlayer = GetComponent<CarCtrl>() != null;
        copAI = GetComponent<CopAI>();
        rb = GetComponent<Rigidbody>();
        origScale = transform.localScale;
    }

    void OnEnable()
    {
        // Pooled cops are re-enabled, so the dead guard must be cleared each time.
        dead = false;
    }

    void OnDisable()
    {
        CancelInvoke();
        if (isPlayer)
            return;
        // Undoes FreezeKill and ShrinkMe so a reused cop starts normal again.
        if (frozen && copAI)
            copAI.enabled = true;
        if (shrunk)
        {
            transform.localScale = origScale;
            gameObject.layer = 10;
        }
        frozen = false;
        shrunk = false;
    }

    void Update()
    {
        if (!isPlayer || health <= 0)
            return;
        // Amok is dropped as soon as GameManager no longer reports it.
        if (amok && !GameManager.Instance.isAmok())
            amok = false;

        bool close = false;
        foreach (GameObject enemy in GameManager.Instance.activeEnemies)
        {
            if ((enemy.transform.position - transform.position).sqrMagnitude < closeDistance * closeDistance)
                close = true;
        }
        // Reports whether any active enemy is within 6 units, compared as squared distances.
        GameManager.Instance.EnemyClose(close);
    }

    void OnCollisionEnter(Collision collision)
    {
        GameObject other = collision.gameObject;
        MyCollision otherCol = other.GetComponent<MyCollision>();

        if (isPlayer)
        {
            // A hit costs the player one health. With god or amok on, on layer 17, or against a
            // shrunk or frozen cop, the cop is wrecked instead and no health is lost.
            if (health <= 0 || otherCol == null || otherCol.isPlayer || otherCol.dead)
                return;
            if (god || amok || gameObject.layer == 17 || otherCol.shrunk || otherCol.frozen)
                otherCol.Wreck(true);
            else
                health--;
            return;
        }

        // Two cops colliding wreck each other.
        if (otherCol != null && !otherCol.isPlayer)
        {
            otherCol.Wreck(true);
            Wreck(true);
        }
        else if (otherCol == null && (other.layer == 0 || other.layer == 12))
        {
            // Cops are wrecked by layer-0 or layer-12 objects without MyCollision, which are the
            // solid layers Stages uses.
            Wreck(true);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (!isPlayer || health <= 0)
            return;
        GameObject pickup = other.gameObject;
        // isNamed also matches pooled copies named with "(Clone)".
        if (isNamed(pickup, GameManager.Instance.item.name))
        {
            GameManager.Instance.ItemPicked(pickup.transform.position);
            pickup.SetActive(false);
        }
        else if (isNamed(pickup, "medkit"))
        {
            GameManager.Instance.MedkitPicked(pickup.transform.position);
            pickup.SetActive(false);
        }
    }

    private bool isNamed(GameObject go, string key)
    {
        return go.name == key || go.name == key + "(Clone)";
    }

    private void Wreck(bool explode)
    {
        // The dead flag ensures a cop crashes and counts only once, even when several hits arrive
        // together.
        if (dead)
            return;
        dead = true;
        Vector3 pos = transform.position;
        if (explode)
            GameManager.Instance.Explode(0, pos);
        // The parameterless CarCrash call always runs. The positional crash and item spawn are
        // skipped while enemies are being removed.
        GameManager.Instance.CarCrash();
        if (!GameManager.Instance.enemiesBeingRemoved())
        {
            GameManager.Instance.CarCrash(pos);
            GameManager.Instance.SpawnItem(pos);
        }
        gameObject.SetActive(false);
    }

    private void Shatter()
    {
        Wreck(true);
    }

    public int getHealth()
    {
        return health;
    }

    public void GainHealth(int amount)
    {
        health += amount;
    }

    public void SetGod(bool status)
    {
        god = status;
        ScaleMe scaler = GetComponent<ScaleMe>();
        if (scaler)
            scaler.DoScale(status);
    }

    public void SetAmok(bool status)
    {
        amok = status;
    }

    public void KillByExplosion()
    {
        // Explosions wreck cops. The player loses all health unless god is on.
        if (!isPlayer)
            Wreck(true);
        else if (!god)
            health = 0;
    }

    public void ClearKill(bool explode)
    {
        // For the player, health is set to 0 and PlayerDeath handles the rest.
        if (isPlayer)
            health = 0;
        else
            Wreck(explode);
    }

    public void DroneShot()
    {
        KillByExplosion();
    }

    public void FreezeKill()
    {
        // A frozen cop stops, with its AI off, and shatters one second later.
        if (isPlayer || frozen || dead)
            return;
        frozen = true;
        if (copAI)
            copAI.enabled = false;
        rb.velocity = Vector3.zero;
        Invoke("Shatter", 1f);
    }

    public void ShrinkMe()
    {
        if (isPlayer || shrunk)
            return;
        shrunk = true;
        // Scales the cop to 30% of its original size and moves it to layer 11, which OnDisable
        // reverts.
        transform.localScale = origScale * 0.3f;
        gameObject.layer = 11;
    }

    public bool isShrunken()
    {
        return shrunk;
    }
}
