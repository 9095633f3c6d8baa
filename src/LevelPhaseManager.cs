using UnityEngine;
using System.Collections.Generic;

namespace Scoria
{
	/// <summary>
	/// Drives each round: start, every player's turn in the order added, level action, end, then
	/// restart back to start. Phase methods are run by name through phaseCommands.
	/// </summary>
	public class LevelPhaseManager : MonoBehaviour 
	{
		/// <summary>
		/// NextPhase advances by incrementing this value and phaseCommands is indexed by it, so a
		/// new phase needs a matching entry in Start at the same position.
		/// </summary>
		public enum Phase
		{
			none = 0,
			start,
			playerPhase,
			levelAction,
			end,
			restart
		}

		public Phase currentPhase;
		public string[] phaseCommands;

		public int turnNumber = 0;

		public AudioClip newTurnAudio;
		public AudioClip weaponPhaseAudio;

		private bool gameActive;

		private AudioSource _audioSource;

		private int _currentPlayer;
		public List<PlayerPhaseManager> _playerPhaseManagers;

		private UI _ui;

		void Awake () 
		{
			_playerPhaseManagers = new List<PlayerPhaseManager>();
		}

		// Use this for initialization
		void Start () {
			print("Creating Level Phase Manager");

			_audioSource = GetComponent<AudioSource>();

			currentPhase = Phase.none;
			turnNumber = 0;
			gameActive = true;

			//track the commands we need to call for each phase
			phaseCommands = new string[System.Enum.GetValues(typeof(Phase)).Length];
			phaseCommands[(int)Phase.none] = "NoPhase";
			phaseCommands[(int)Phase.start] = "OnStartPhase";
			phaseCommands[(int)Phase.playerPhase] = "OnPlayerPhase";
			phaseCommands[(int)Phase.levelAction] = "OnLevelPhase";
			phaseCommands[(int)Phase.end] = "OnEndPhase";
			phaseCommands[(int)Phase.restart] = "OnRestart";

			_ui = GameObject.Find("UI").GetComponent<UI>();
		}

		public void AddPlayer(GameObject player)
		{
			//add the phase manager
			PlayerPhaseManager playerPhaseManager =  player.AddComponent<PlayerPhaseManager>();
			playerPhaseManager.levelPhaseManager = this;

			Controller controller = player.GetComponent<Controller>();
			if (controller != null)
			{
				controller.OnActionTaken += new Scoria.Controller.ActionTaken(playerPhaseManager.OnActionTaken);
			}

			_playerPhaseManagers.Add(playerPhaseManager);
		}

		public void StartPhaseManager()
		{
			//kick off the level the phase manager to start the turn sequence
			currentPhase = Phase.start;
			OnStartPhase();
		}

		public void NoPhase()
		{
		}

		public void OnStartPhase()
		{
			turnNumber++;

			Debug.Log("Start Phase!");
			_ui.NewRound(turnNumber);

			// On rounds 4, 8, 12 and so on the weapon is armed instead of the intro. This branch
			// schedules no NextPhase, so the round only continues when something else calls it.
			if (turnNumber % 4 == 0)
			{
				_audioSource.PlayOneShot(weaponPhaseAudio);
				GetComponent<SuperWeapon>().ArmSuperWeapon();
			}
			else
			{
				_audioSource.PlayOneShot(newTurnAudio);
				TurnIntro();
			}
		}

		public void TurnIntro()
		{
			Debug.Log("Turn " + turnNumber + "!");
			// Leaves a one-second pause before the player phase.
			Invoke("NextPhase", 1.0f);
		}

		public void OnPlayerPhase()
		{
			Debug.Log("Player Phase Start");

			//reset the player counter to iterate over all the players
			_currentPlayer = 0;

			//no players exist!
			if (_currentPlayer > _playerPhaseManagers.Count - 1)
			{
				Debug.Log("No players added!");
				//move onto the next phase
				NextPhase();
				return;
			}

			//kick off a player's phase manager to start their turn
			_playerPhaseManagers[_currentPlayer].StartTurn();
		
			_ui.PlayerTurn(_currentPlayer);
		}

		public void OnPlayerTurnComplete(PlayerPhaseManager playerPhaseManager)
		{
			// Only the manager whose turn it is can end it, so a late or repeated report can't
			// advance two turns, nor one that comes after the round's last turn.
			if (_currentPlayer > _playerPhaseManagers.Count - 1 || _playerPhaseManagers[_currentPlayer] != playerPhaseManager)
				return;

			if (!gameActive)
				return;

			//update the current player counter
			_currentPlayer++;

			//if we've iterated over all the player's
			if (_currentPlayer > _playerPhaseManagers.Count - 1)
			{
				Debug.Log("All players turns complete!");

				//move onto the next phase
				NextPhase();
				return;
			}
		
			//othewise, start the next player's turn
			_playerPhaseManagers[_currentPlayer].StartTurn();

			_ui.PlayerTurn(_currentPlayer);
		}

		public void OnLevelPhase()
		{
			Debug.Log("Level Action Phase Start" + (turnNumber % 4));
			// Same every-fourth-round rule as the start phase. The fire branch does not advance,
			// and the round continues through OnLevelPhaseComplete.
			if (turnNumber % 4 == 0)
			{
				GetComponent<SuperWeapon>().FireSuperWeapon();
			}
			else
			{
				NextPhase();
			}
		}

		public void OnLevelPhaseComplete()
		{
			NextPhase();
		}

		public void OnEndPhase()
		{
			Debug.Log("End Phase");
		
			Debug.Log("Clean up is done, and the turn is ended!");
			Invoke("NextPhase", 1.0f);
		}

		void OnRestart()
		{
			Debug.Log("Restarting!");

			//set back to the start
			currentPhase = Phase.start;
			Invoke(phaseCommands[(int)currentPhase], 0.0f);
		}

		public void EndGame()
		{
			currentPhase = Phase.none;
			// With gameActive false, NextPhase and OnPlayerTurnComplete do nothing, so the cycle
			// halts.
			gameActive = false;
		}

		public void NextPhase()
		{
			// Drops any pending timed NextPhase, so a phase ended early by a direct call isn't
			// advanced a second time when its timer fires.
			CancelInvoke("NextPhase");
			if (!gameActive)
				return;

			// go to the next phase
			currentPhase++;

			//loop the phases around, if ever finding a weird phase
			if ((int)currentPhase >= phaseCommands.Length || (int)currentPhase < 0)
			{
				currentPhase = Phase.restart;
			}
		
			// tell ui to clear any player turns
			_ui.PlayerTurn(-1);
		
			// kick off the command at the start of the next phase
			Invoke(phaseCommands[(int)currentPhase], 0.0f);
		}
	}
}
