/*
 * Cycles the SpriteRenderer through SpriteFrames, advancing one frame every Interval seconds and
 * wrapping at the end.
 */
using UnityEngine;
using System.Collections.Generic;

//Requires a sprite renderer to function
[RequireComponent(typeof(SpriteRenderer))]
public class SpriteSwitcher : MonoBehaviour
{
	public float Interval = 0.25f; //Seconds between frame switches
	public int Index;
	public float Timer;
	SpriteRenderer spriteRenderer;
	public List<Sprite> SpriteFrames = new List<Sprite>();

	protected virtual void Awake()
	{
		spriteRenderer = GetComponent<SpriteRenderer>();
	}

	protected virtual void Update()
	{
		Timer -= Time.deltaTime;

		// Timer starts at zero, so the first Update switches at once and index 1 is shown first.
		if (Timer <= 0)
		{
			Timer = Interval;

			if (SpriteFrames.Count > 0)
			{
				//Increment index
				Index = (Index + 1) % SpriteFrames.Count;

				spriteRenderer.sprite = SpriteFrames[Index];
			}
			else
			{
				spriteRenderer.sprite = null;
			}
		}
	}
}
