using UnityEngine;

public class HealthPopupAnimation : MonoBehaviour {

    // Use this for initialization
    void Start()
    {
        // Picks one of five animation variants; the integer overload of Random.Range excludes 5,
        // giving 0 to 4.
        GetComponent<Animator>().SetInteger("AnimationNumber", Random.Range(0, 5));
    }

    // Update is called once per frame
    void Update()
    {

    }

}
