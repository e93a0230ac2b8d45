/*
 * Puts this object's TrailRenderer on the sorting layer named by myLayer, once at Start.
 */
using UnityEngine;

public class SetTrailRendererSortingLayer : MonoBehaviour {
	public string myLayer = "Projectile";
	
	void Start () {
		TrailRenderer tr = GetComponent<TrailRenderer>();
		tr.sortingLayerName = myLayer;
	}
	
	void Update () {
	
	}
}
