/*
 * Scrolls the LineRenderer's texture along x at speed units per second, resetting the offset to
 * zero once it reaches -1000.
 */
using UnityEngine;


public class LaserMaterialTiler : MonoBehaviour 
{
	private Material mat;
	private float offsX;
	public float speed = 5f;

	void Start () 
	{
	}
	

	void Update ()    
	{
		mat = GetComponent<LineRenderer>().material;
		offsX -= Time.deltaTime * speed;
		mat.mainTextureOffset = new Vector2(offsX, 0f);

		if(offsX <= -1000f)
		{
			offsX = 0;
		}
	}
}
