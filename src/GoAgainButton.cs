/*
 * Reloads the DemoLevel scene when the button is clicked.
 */
using UnityEngine;

namespace Scoria
{
	public class GoAgainButton : Button
	{

		void OnMouseUp()
		{
			Application.LoadLevel("DemoLevel");
		}
	}
}
