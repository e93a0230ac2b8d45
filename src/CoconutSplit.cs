/*
 * On touching a collider tagged Enemy, DestroyableObject or Plattform, replaces this object with
 * two coconutHalf copies flung apart.
 */
using UnityEngine;

public class CoconutSplit : MonoBehaviour {

    public GameObject coconutHalf;

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Enemy" || other.tag == "DestroyableObject" || other.tag == "Plattform")
        {

            GameObject _tempGO = Instantiate(coconutHalf, this.transform.position, Quaternion.identity);
            // Forces of (-40,10,0) and (40,10,0) push the halves left and right with slight lift;
            // the prefab needs a Rigidbody.
            _tempGO.GetComponent<Rigidbody>().AddForce(new Vector3(-40, 10, 0));

            _tempGO = Instantiate(coconutHalf, this.transform.position, Quaternion.identity);
            _tempGO.GetComponent<Rigidbody>().AddForce(new Vector3(40, 10, 0));

            Destroy(this.gameObject);

        }
    }
}
