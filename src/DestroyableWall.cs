/*
 * Swaps the wall's sprite as its health drops, reading healthPoints from the HealthScript on the
 * same object every frame.
 */
using UnityEngine;

public class DestroyableWall : MonoBehaviour {

    private HealthScript hs;

    public float firstHealthLimit;
    public float secondHealthLimit;
    public Sprite firstDamageSprite;
    public Sprite secondDamageSprite;

    private SpriteRenderer myRenderer;

    // Use this for initialization
    void Start()
    {
        hs = GetComponent<HealthScript>();
        myRenderer = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        // The lower limit is tested first so the heavier damage sprite wins. With limits 50 and
        // 20, health 15 shows secondDamageSprite and health 40 shows firstDamageSprite; at 50 or
        // above the sprite is left unchanged.
        float currentHealth = hs.healthPoints;
        if (currentHealth < secondHealthLimit)
        {
            myRenderer.sprite = secondDamageSprite;
        } else if (currentHealth < firstHealthLimit)
        {
            myRenderer.sprite = firstDamageSprite;
        }
    }
}
