/*
 * ScriptableObject asset for one level: names, number, ID, preview sprite, background and parallax
 * prefabs, tile map data and full-version requirement.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu]
public class Level : ScriptableObject
{
	[Header("Name")]
	public string	LevelName;
    public string LevelSubName;
	public string  LevelNr;
	public int	LevelID;
	[Header("Images")]
    public Sprite Image;
	[Space]
	public List<GameObject>	Backgrounds;
	public List<GameObject>	ParallaxPrefabs;
	[Header("Map")]
	public TextAsset			LevelData;
	[Header("Paid Features")]
    public bool RequireFullVersion;
}
