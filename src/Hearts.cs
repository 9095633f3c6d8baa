/*
 * Holds the heart objects that UI hides as a player's health drops.
 */
using UnityEngine;

namespace Scoria
{
	public class Hearts : MonoBehaviour
	{
		public GameObject[] hearts;
	}
}
