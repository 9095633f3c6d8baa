using UnityEngine;

namespace Scoria {
	public class CostSquare : MonoBehaviour {

		// Use this for initialization
		void Start () {
		
		}
		
		// Update is called once per frame
		void Update () {
		
		}
	}
}
