/*
 * On click, if the button is enabled and both the level and Player1 are in their player and action
 * phases, plays the discard sound through the Level's AudioSource and tells Player1's
 * HumanController to discard.
 */
using UnityEngine;

namespace Scoria
{
	public class TrashButton : Button
	{
		public AudioClip discardAudio;

		void OnMouseUp()
		{
			if (_disabled)
				return;

			LevelPhaseManager _levelPhaseManager = GameObject.Find("Level").GetComponent<LevelPhaseManager>();
			PlayerPhaseManager _playerPhaseManager = GameObject.Find("Player1").GetComponent<PlayerPhaseManager>();

			if (_levelPhaseManager.currentPhase == LevelPhaseManager.Phase.playerPhase && _playerPhaseManager.currentPhase == PlayerPhaseManager.PlayerPhase.action)
			{
				_levelPhaseManager.GetComponent<AudioSource>().PlayOneShot(discardAudio);
				GameObject.Find("Player1").GetComponent<HumanController>().Discard();
			}
		}
	}
}
