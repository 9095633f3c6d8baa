/*
 * On click, calls ExecuteAction on Player1's HumanController, but only when the button is enabled,
 * the level is in its player phase and Player1 is in its action phase.
 */
using UnityEngine;

namespace Scoria
{
	public class GoButton : Button
	{

		void OnMouseUp()
		{
			if (_disabled)
				return;

			LevelPhaseManager _levelPhaseManager = GameObject.Find("Level").GetComponent<LevelPhaseManager>();
			PlayerPhaseManager _playerPhaseManager = GameObject.Find("Player1").GetComponent<PlayerPhaseManager>();

			if (_levelPhaseManager.currentPhase == LevelPhaseManager.Phase.playerPhase && _playerPhaseManager.currentPhase == PlayerPhaseManager.PlayerPhase.action)
			{
				GameObject.Find("Player1").GetComponent<HumanController>().ExecuteAction();
			}
		}
	}
}
