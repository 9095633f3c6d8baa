using UnityEngine;

namespace Scoria {
	public class BaseSpin : MonoBehaviour {

		public float spinSpeedX;
		public float spinSpeedY;
		public float spinSpeedZ;

		// Use this for initialization
		void Start () {
		
		}
		
		// Update is called once per frame
		void Update () {
			// Scaled by deltaTime, so each speed is in degrees per second around that axis.
			transform.Rotate(spinSpeedX * Time.deltaTime,spinSpeedY*Time.deltaTime,spinSpeedZ*Time.deltaTime);
		}
	}
}
