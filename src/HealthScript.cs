using UnityEngine;

public class HealthScript : MonoBehaviour {

    public float healthPoints = 1f;
    public bool isDead;

    /// <summary>
    /// Shootable targets in the menus stay after death and respawn themselves.
    /// </summary>
    public bool destroyOnDeath = true;
    public float destroyDelay = 1f;
    public int deadLayer = 2;

    private EnemySpawner mySpawner;
    private string myColour;

    public void SetSpawnObject(EnemySpawner spawner, string colour)
    {
        mySpawner = spawner;
        myColour = colour;
    }

    /// <summary>
    /// The popup shows the damage times 100, so a damage of 1 lands in the medium bucket.
    /// </summary>
    public void ApplyDamage(float damage)
    {
        if (isDead)
            return;

        healthPoints -= damage;

        HealthPopupManager popupManager = FindObjectOfType<HealthPopupManager>();
        if (popupManager)
        {
            popupManager.SpawnDamageText(Mathf.RoundToInt(damage * 100), transform.position);
        }

        if (healthPoints <= 0)
        {
            // Only kills by damage count toward the achievements, e.g. "RedsKilled".
            if (myColour != null)
            {
                int k = PlayerPrefs.GetInt(myColour + "sKilled");
                PlayerPrefs.SetInt(myColour + "sKilled", k + 1);
            }
            Die();
        }
    }

    public void KillImmediately()
    {
        Die();
    }

    public void KillByWater()
    {
        Die();
    }

    /// <summary>
    /// An enemy that falls out of the level comes back once as a rager of its colour.
    /// </summary>
    public void KillAndSpawnRager()
    {
        if (mySpawner != null && !isDead)
        {
            if (myColour == "Red")
            {
                mySpawner.SpawnRedRager();
                mySpawner.IncreaseRedRagerAmount();
            }
            else if (myColour == "Blue")
            {
                mySpawner.SpawnBlueRager();
                mySpawner.IncreaseBlueRagerAmount();
            }
            else if (myColour == "Purple")
            {
                mySpawner.SpawnPurpleRager();
                mySpawner.IncreasePurpleRagerAmount();
            }
            else if (myColour == "Green")
            {
                mySpawner.SpawnGreenRager();
                mySpawner.IncreaseGreenRagerAmount();
            }
        }
        Die();
    }

    void Die()
    {
        if (isDead)
            return;

        isDead = true;
        // Off layer 9, so weapons no longer target the body.
        gameObject.layer = deadLayer;

        Animator anim = GetComponent<Animator>();
        if (anim)
        {
            anim.SetBool("isDead", true);
        }

        if (destroyOnDeath)
        {
            Destroy(gameObject, destroyDelay);
        }
    }
}
