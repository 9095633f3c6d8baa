/*
 * Shows the round as one of a set of digit objects. On each round change the previous digit slides
 * up and out, and a quarter second later ShowNewDigit drops the new digit into place. Both methods
 * share _currentRound.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Scoria
{
	public class Countdown : MonoBehaviour
	{
		public List<GameObject> _digits;
		private int _currentRound;

		private void Start()
		{
			_currentRound = -1;
			ResetDigits();
		}

		private void ResetDigits()
		{
			for (int i = 0; i < _digits.Count; i++)
			{
				_digits[i].SetActive(false);
				_digits[i].transform.localPosition = new Vector3(0, 0, 0);
			}
		}

		public void ChangeCountdown(int round)
		{
			ResetDigits();

			// if this is the first round...
			if (_currentRound == -1)
			{
				// Four digits are cycled, so round 1 gives index 0 and round 6 gives index 1.
				_currentRound = (round - 1) % 4;
				ShowNewDigit();
			}
			else
			{
				_digits[_currentRound].SetActive(true);
				iTween.MoveTo(_digits[_currentRound], iTween.Hash("y", 35.0f, "time", 0.15f, "easetype", iTween.EaseType.linear));
				_currentRound = (round - 1) % 4;
				Invoke("ShowNewDigit", 0.25f);
			}
		}

		public void ShowNewDigit()
		{
			ResetDigits();

			_digits[_currentRound].SetActive(true);
			_digits[_currentRound].transform.localPosition = new Vector3(0, 3, 0);
			iTween.MoveTo(_digits[_currentRound], iTween.Hash("y", 32.0f, "time", 0.15f, "easetype", iTween.EaseType.linear));
		}

		private void Update()
		{
		}
	}
}
