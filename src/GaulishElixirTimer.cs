using UnityEngine;
using TMPro;

public class GaulishElixirTimer : MonoBehaviour {

    ProjectileHitScript myHitScript;
    TextMeshPro myTextMesh;

	// Use this for initialization
	void Start () {
        myHitScript = GetComponentInParent<ProjectileHitScript>();
        myTextMesh = GetComponent<TextMeshPro>();
		
	}
	
	// Update is called once per frame
	void Update () {
        // Shows the parent projectile's remaining explosion time with one decimal, for example
        // 1.26 as "1.3".
        myTextMesh.text = myHitScript.explosionTimer.ToString("F1");
	}
}
