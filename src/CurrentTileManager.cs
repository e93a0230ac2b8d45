/*
 * Holds one public GameObject reference, currentTile, and has no behavior of its own.
 */
using UnityEngine;

public class CurrentTileManager : MonoBehaviour {

    public GameObject currentTile;
}
