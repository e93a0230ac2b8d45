/*
 * On iPhone players only, swaps the shader on this object's MeshRenderer material for iOSShader
 * once at startup.
 */
using UnityEngine;

public class ApplyShaderIfIOS : MonoBehaviour
{
    public Shader iOSShader;

	private void Start ()
	{
	    if (Application.platform == RuntimePlatform.IPhonePlayer)
	        this.GetComponent<MeshRenderer> ().material.shader = iOSShader;
	}
	
	private void Update ()
	{
		
	}
}
