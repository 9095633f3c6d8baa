/*
 * Card graphic data: tile slot positions read by Card.SetupCard.
 */
using UnityEngine;

namespace Scoria {
	public class CardGraphic : MonoBehaviour {
		public Material squareMaterial;
		public Vector3[] tileLocations;
	}
}
