/*
 * Data-only asset holding packing options, a list of sources, a list of sprites, a texture and its
 * size; it has no methods.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpAtlas : ScriptableObject
{
	public bool AutoUpdate;
	public bool Dirty = true;
	public bool DefaultTrim = true;
	public int DefaultPadSize = 1;
	public bool ForceSquare;
	public string Identifier;
	public int Width, Height;

	public SpPadStyle DefaultPadStyle;
	public List<SpSource> Sources = new List<SpSource>();
	public List<Sprite> Sprites = new List<Sprite>();
	public Texture2D Texture;
}
