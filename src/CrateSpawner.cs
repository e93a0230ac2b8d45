/*
 * Keeps one crate at a time at one of this object's child positions, spawning the next whenever
 * the current one is gone, until a random number of crates is used up. Once the last crate is
 * gone, it opens doorToOpen through its Animator and DoorSound and destroys itself. A new spawn
 * avoids the previous position when there is more than one child, and it can be a random bonus
 * crate.
 */
using UnityEngine;

public class CrateSpawner : MonoBehaviour
{
    GameObject[] mySpawnLocations;
    public GameObject crateBoxPrefab;
    public GameObject[] bonusCrates;
    public float chanceForBonusCrate = 10;
    GameObject currentBox;
    public GameObject doorToOpen;
    private int boxAmmo = 2;
    /// <summary>
    /// Starts at 100 so the first spawn has no earlier index to avoid unless there are over 100
    /// children.
    /// </summary>
    private int oldSpawnPosition = 100;

    public int minBoxes = 3;
    public int maxBoxes = 5;

    // Use this for initialization
    void Start()
    {

        // The integer Range excludes its max, so minBoxes 3 and maxBoxes 5 give 3 or 4 crates.
        boxAmmo = Random.Range(minBoxes, maxBoxes);

        int _childCount = transform.childCount;
        mySpawnLocations = new GameObject[_childCount];

        for (int i = 0; i < _childCount; i++)
        {
            mySpawnLocations[i] = transform.GetChild(i).gameObject;
        }

    }

    // Update is called once per frame
    void Update()
    {


        if (boxAmmo <= 0 && currentBox == null)
        {
            doorToOpen.GetComponent<Animator>().SetBool("DoorActivated", false);
            doorToOpen.GetComponent<DoorSound>().OpenDoor();
            Destroy(this.gameObject);
            return;
        }
        else if(currentBox == null)
        {
            SpawnNewRandomBox();
        }

    }

    public void SpawnNewRandomBox()
    {
        int _random = Random.Range(0, mySpawnLocations.Length);

        if(mySpawnLocations.Length > 1)
        {
            // Redraws until the index differs from the last one. With a single child this is
            // skipped and that child is reused.
            while(_random == oldSpawnPosition)
            {
                _random = Random.Range(0, mySpawnLocations.Length);
            }
        }

        oldSpawnPosition = _random;

        Vector3 _spawnPosition = mySpawnLocations[_random].transform.position;

        // Values run from 0 to 99 and the test is inclusive, so a chance of 10 picks a bonus crate
        // for 11 of the 100 values.
        int _bonusCrateChance = Random.Range(0, 100);

        GameObject _tempCrateObject = currentBox;

        if (_bonusCrateChance <= chanceForBonusCrate)
        {
            int _randomBonusCrate = Random.Range(0, bonusCrates.Length);
            _tempCrateObject = Instantiate(bonusCrates[_randomBonusCrate], _spawnPosition, Quaternion.identity);
        }
        else
        {
            _tempCrateObject = Instantiate(crateBoxPrefab, _spawnPosition, Quaternion.identity);
        }

        currentBox = _tempCrateObject;

        boxAmmo -= 1;

    }


}
