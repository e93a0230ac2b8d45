using UnityEngine;

/// <summary>
/// One weapon slot. The ability is set up on the weapon object at Start; while the slot is the
/// weapon in hand, the fire input triggers it at most once per aBaseCooldown seconds.
/// </summary>
public class AbilityCooldown : MonoBehaviour {

    public Ability ability;
    public GameObject weaponHolder;

    private bool isActive;
    private float nextReadyTime;

    // Use this for initialization
    void Start () {
        ability.Initialize(weaponHolder);
    }

    // Update is called once per frame
    void Update () {
        if (isActive && Time.time >= nextReadyTime && Input.GetButton("Fire1"))
        {
            nextReadyTime = Time.time + ability.aBaseCooldown;
            ability.TriggerAbility();
        }
    }

    public Ability GetCurrentAbility()
    {
        return ability;
    }

    /// <summary>
    /// Switching the weapon object on shows its name through the triggerable's OnEnable.
    /// </summary>
    public void ActivateAbility(bool activate)
    {
        isActive = activate;
        weaponHolder.SetActive(activate);
    }
}
