/*
 * Drives the in-game HUD. It passes round numbers to the child Countdown, spins the current
 * player's icon, and enables or disables named child buttons. It also hides hearts as players take
 * damage and shows an animated game-over screen. AddPlayer order must match the hearts list, since
 * OnDamage pairs them by index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Scoria
{
	public class UI : MonoBehaviour
	{
		public List<GameObject> playersIcon;
		public List<GameObject> hearts;
		public List<GameObject> players;
		private GameObject _endScreen;
		/// <summary>
		/// A value of -1 means no turn has started, so Update spins nothing.
		/// </summary>
		public int _currentPlayer;

		private Countdown _countdown;
		private AudioSource _audioSource;

		private void Start()
		{
			_audioSource = GameObject.Find("Level").GetComponent<AudioSource>();
			_currentPlayer = -1;
			_countdown = transform.Find("CountdownGroup").gameObject.GetComponent<Countdown>();
		}

		private void Update()
		{
			// spin player icons
			if (_currentPlayer != -1 && _currentPlayer < playersIcon.Count)
				playersIcon[_currentPlayer].transform.Rotate(0, 180 * Time.deltaTime, 0);
		}

		public void NewRound(int roundNumber)
		{
			_countdown.ChangeCountdown(roundNumber);
		}

		public void PlayerTurn(int playerNumber)
		{
			for (int i = 0; i < playersIcon.Count; i++)
			{
				// Resets every icon to the same facing, so only the new current player's icon
				// keeps spinning.
				playersIcon[i].transform.localRotation = Quaternion.Euler(0, 180, 0);
			}
			_currentPlayer = playerNumber;
		}

		public void DisableButton(string buttonName)
		{
			GameObject button = transform.FindChild(buttonName).gameObject;
			button.GetComponent<Button>().Disable();
		}

		public void EnableButton(string buttonName)
		{
			GameObject button = transform.FindChild(buttonName).gameObject;
			button.GetComponent<Button>().Enable();
		}

		public void AddPlayer(GameObject player)
		{
			if (players == null)
				players = new List<GameObject>();
			players.Add(player);
		}

		public void EndGame(BasePlayer playerScript)
		{
			print("Player died somewhere");
			_endScreen = Instantiate(Resources.Load("UI/GameOverScreen") as GameObject);

			_endScreen.name = "EndScreen";

			// Sets the WinnerText x to -15 for a computer player and to 70 otherwise, keeping its
			// y and z.
			if (playerScript.type == BasePlayer.PlayerType.computer)
			{
				Transform _textMesh = _endScreen.transform.Find("WinnerText");
				_textMesh.localPosition = new Vector3(-15, _textMesh.localPosition.y, _textMesh.localPosition.z);
			}
			else
			{
				Transform _textMesh = _endScreen.transform.Find("WinnerText");
				_textMesh.localPosition = new Vector3(70, _textMesh.localPosition.y, _textMesh.localPosition.z);
			}

			// Stays hidden until MoveEndScreen runs two seconds later and slides it in from above
			// over five seconds.
			_endScreen.SetActive(false);

			Invoke("MoveEndScreen", 2.0f);
		}

		void MoveEndScreen()
		{
			_endScreen.SetActive(true);
			iTween.MoveFrom(_endScreen, new Vector3(0, 100, -15), 5.0f);
		}

		public void OnDamage(BasePlayer player)
		{
			int playerNumber = players.IndexOf(player.gameObject);
			GameObject[] heartsContainer = hearts[playerNumber].GetComponent<Hearts>().hearts;

			for (int i = 0; i < heartsContainer.Length; i++)
			{
				print(i + " " + player.health);
				// Hides hearts at or beyond the health value: with health 2, hearts 2 and up go
				// inactive and hearts 0 and 1 stay.
				if (heartsContainer[i].activeSelf && i > player.health - 1)
					heartsContainer[i].SetActive(false);
			}
		}

	}
}
