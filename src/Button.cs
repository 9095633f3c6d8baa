/*
 * Shows exactly one of three child visuals (standard, disabled or rollover). Disable and Enable
 * set the state, and mouse hover swaps standard and rollover only while enabled.
 */
using UnityEngine;

namespace Scoria
{
	public class Button : MonoBehaviour
	{
		public GameObject standardButton;
		public GameObject disableButton;
		public GameObject rolloverButton;

		/// <summary>
		/// Protected so that derived buttons can ignore clicks while the button is disabled.
		/// </summary>
		protected bool _disabled;

		private void Awake()
		{
			standardButton.SetActive(true);
			disableButton.SetActive(false);
			rolloverButton.SetActive(false);
			_disabled = false;
		}

		private void Update()
		{
		}

		public void Disable()
		{
			_disabled = true;
			standardButton.SetActive(false);
			disableButton.SetActive(true);
			rolloverButton.SetActive(false);
		}

		public void Enable()
		{
			_disabled = false;
			standardButton.SetActive(true);
			disableButton.SetActive(false);
			rolloverButton.SetActive(false);
		}

		void OnMouseOver()
		{
			if (_disabled)
				return;
			rolloverButton.SetActive(true);
			standardButton.SetActive(false);
		}

		void OnMouseExit()
		{
			if (_disabled)
				return;
			rolloverButton.SetActive(false);
			standardButton.SetActive(true);
		}
	}
}
