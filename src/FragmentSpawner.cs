/*
 * On start, spawns numberOfObjects copies of spawningObject here and pushes each in a random
 * direction with objectForce.
 */
using UnityEngine;

public class FragmentSpawner : MonoBehaviour
{

    public GameObject spawningObject;
    public int numberOfObjects;
    public float objectForce;


    // Use this for initialization
    void Start()
    {

        SpawnFragments();

    }

    public void SpawnFragments()
    {

        for (int i = 0; i < numberOfObjects; i++)
        {

            GameObject _tempGO = Instantiate(spawningObject, transform.position, Quaternion.identity);
            // The y range of -0.2 to 1 favors upward directions. Normalizing makes the force
            // magnitude equal objectForce however long the random vector is.
            Vector3 _tempDirection = new Vector3(Random.Range(-1f, 1f), Random.Range(-0.2f, 1f), Random.Range(-1f, 1f));

            _tempGO.GetComponent<Rigidbody>().AddForce(_tempDirection.normalized * objectForce);

        }

    }




}
