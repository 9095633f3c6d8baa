/*
 * Holds one public traversable flag for a tile, true by default.
 */
using UnityEngine;

public class TileScript : MonoBehaviour 
{
	public bool traversable = true;
}
