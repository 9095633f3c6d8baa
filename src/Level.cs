using UnityEngine;
using System.Collections.Generic;

namespace Scoria
{
	/// <summary>
	/// Sets up the deck, board and both players, then applies damage and ends the game when a
	/// player's health runs out.
	/// </summary>
	public class Level : MonoBehaviour 
	{
		public List<GameObject> players;

		public AudioClip moveSound;
		public AudioClip attackSound;

		public AudioClip discardSound;
		public AudioClip deathSound;
		public AudioClip newTurnSound;

		public AudioClip selectCardAudio;

		private Board _board;
		private UI _ui;

		public AudioSource _source;
	
		// Use this for initialization
		void Start () 
		{
			_source = GetComponent<AudioSource>();

			GameObject deck = new GameObject("Deck");
			deck.AddComponent<Deck>();

			GameObject UI = GameObject.Find("UI");
			_ui = UI.GetComponent<UI>();

			GameObject board = new GameObject("Board");
			_board = board.AddComponent<Board>();
			_board.attackSound = attackSound;
			_board.moveSound = moveSound;

			players = new List<GameObject>();

			GameObject player1 = new GameObject("Player1");
			player1.AddComponent<BasePlayer>();
			player1.transform.parent = this.transform;
		
			player1.GetComponent<BasePlayer>().tileNumber = GameData.PLAYER1_STARTTILE;
			player1.GetComponent<BasePlayer>().type = BasePlayer.PlayerType.human;
			player1.tag = "Player";
			_board.AddPlayer(player1);
			// The piece property is only assigned through its setter, so this line relies on it
			// being set by the time AddPlayer returns; keep it after AddPlayer.
			player1.GetComponent<BasePlayer>().piece.transform.rotation = GameData.PLAYER1_STARTROTATION;

			player1.AddComponent<HumanController>();

			_ui.AddPlayer(player1);

			GameObject player2 = new GameObject("Player2");
			player2.AddComponent<BasePlayer>();
			player2.transform.parent = this.transform;
		
			player2.GetComponent<BasePlayer>().tileNumber = GameData.PLAYER2_STARTTILE;
			player2.GetComponent<BasePlayer>().type = BasePlayer.PlayerType.computer;
			player2.tag = "Player";
		
			_board.AddPlayer(player2);

			_ui.AddPlayer(player2);

			player2.AddComponent<BaseEnemyAi>();

			// Players are handed to the phase manager in this order, so the human always takes the
			// first turn of each round.
			players.Add(player1);
			players.Add(player2);

			// Delaying the start lets every component's Start run first, and both controllers must
			// exist before LevelPhaseManager.AddPlayer looks them up.
			Invoke("OnGameStart", 1.5f);
		}
	
		// Update is called once per frame
		public void Update () 
		{
			//quit
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				Application.Quit();
			}
		}

		public void OnGameStart()
		{
			//tell the level phase manager we are starting
			LevelPhaseManager levelPhaseManager = GetComponent<LevelPhaseManager>();
			Deck deckController = GameObject.Find("Deck").GetComponent<Deck>();

			foreach (GameObject player in players)
			{
				BasePlayer basePlayer = player.GetComponent<BasePlayer>();

				//only the player select thing cares about the UI and such
				if (basePlayer.type != BasePlayer.PlayerType.spectator)
				{
					//add to the deck to supply cards
					deckController.AddPlayer(player);

					//add to the level phase manager
					levelPhaseManager.AddPlayer(player);
				}
			}

			levelPhaseManager.StartPhaseManager();
		}

		/// <summary>
		/// Only pieces with a BasePlayer take damage; each hit removes exactly one health point.
		/// </summary>
		public void OnPieceAttacked(GameObject pieceAttacked)
		{
			UI interfaceController = GameObject.Find("UI").GetComponent<UI>();
			BasePlayer playerAttacked = pieceAttacked.GetComponent<BasePlayer>();
		    print(pieceAttacked);

			//if the attacked piece has a BasePlayer component, which means it's a player
			if (playerAttacked != null)
			{
				//deal damage to them
				playerAttacked.health--;

				interfaceController.OnDamage(pieceAttacked.GetComponent<BasePlayer>());

				//check if player is killed
				if (playerAttacked.health <= 0)
				{
					LevelPhaseManager levelPhaseManager = GetComponent<LevelPhaseManager>();

					// A disabled phase manager skips the death sound and the end of the game.
					if (!levelPhaseManager.enabled)
						return;

					// Stop silences anything still playing on this source, so the death sound
					// plays alone.
					_source.Stop();
					_source.PlayOneShot(deathSound);

					levelPhaseManager.EndGame();
					interfaceController.EndGame(playerAttacked);
				}
			}
		}
	}
}
