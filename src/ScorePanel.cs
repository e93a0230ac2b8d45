using UnityEngine;
using UnityEngine.UI;

public class ScorePanel : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void OpenPanel()
	{
		// The Animator needs a bool parameter named isOpen that drives the slide transitions.
		GetComponent<Animator>().SetBool("isOpen", true);
	}

	public void ClosePanel()
	{
		GetComponent<Animator>().SetBool("isOpen", false);
	}
}
