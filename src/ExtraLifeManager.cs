/*
 * Holds an extra-life flag and forwards KillPlayer to the first PlayerDeathScript found in the
 * scene.
 */
using UnityEngine;

public class ExtraLifeManager : MonoBehaviour {

    public bool extraLifeAvailable = true;

    public void KillPlayer() {
        FindObjectOfType<PlayerDeathScript>().ActuallyKillPlayer();
    }
}
