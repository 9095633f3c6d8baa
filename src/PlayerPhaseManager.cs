using UnityEngine;

namespace Scoria
{
	/// <summary>
	/// Runs one player's turn through draw, action, end and restart. Restart hands control back to
	/// the level manager.
	/// </summary>
	public class PlayerPhaseManager : MonoBehaviour 
	{
		public enum PlayerPhase
		{
			none = 0,
			draw,
			action,
			end,
			restart
		}

		public PlayerPhase currentPhase;

		private string[] _commands;

		private LevelPhaseManager _levelPhaseManager;
		public LevelPhaseManager levelPhaseManager
		{
			get {return _levelPhaseManager;}
			set {_levelPhaseManager = value;}
		}
		
		// Use this for initialization
		void Start () {
			currentPhase = PlayerPhase.none;

			//track the commands we need to call for each phase
			_commands = new string[System.Enum.GetValues(typeof(PlayerPhase)).Length];
			_commands[(int)PlayerPhase.none] = "NoPhase";
			_commands[(int)PlayerPhase.draw] = "OnDrawPhase";
			_commands[(int)PlayerPhase.action] = "OnActionPhase";
			_commands[(int)PlayerPhase.end] = "OnEndPhase";
			_commands[(int)PlayerPhase.restart] = "OnRestart";
		}
			
		public void StartTurn()
		{
			//kick off the player the phase manager to start the turn sequence
			currentPhase = PlayerPhase.draw;
			// Relies on Start having filled _commands already.
			Invoke(_commands[(int)currentPhase], 0.0f);
		}

		void NoPhase()
		{
		}

		void OnDrawPhase()
		{
			Debug.Log("\tOn Draw Phase");

			//tell the draw phase to get going
			gameObject.GetComponent<BasePlayer>().DrawCards();

			// Draw lasts one second, then the action phase begins.
			Invoke("NextPhase", 1.0f);
		}

		void OnActionPhase()
		{
			Debug.Log("\tWait for player to take action");
		
			Controller controller = gameObject.GetComponent<Controller>();
			// A player without a Controller skips the action phase.
			if (!controller)
			{
				Debug.Log("\tStrange... player can't do anything???");
				Invoke("NextPhase", 0.0f);
				return;
			}
		
			controller.Activate();
		}
	
		public void OnActionTaken()
		{
			// Actions reported outside the action phase are ignored, so a stray event can't skip
			// draw or end.
			if (currentPhase == PlayerPhase.action)
				Invoke("NextPhase", 0.0f);
		}
	
		void OnEndPhase()
		{
			Debug.Log("\tPlayer End Phase");
		
			Debug.Log("\tClean up is done, and the turn is ended!");
		
			Invoke("NextPhase", 1.0f);
		}

		void OnRestart()
		{
			Debug.Log("\t Done!");

			//go back to no phase at the end
			currentPhase = PlayerPhase.none;
			Invoke(_commands[(int)currentPhase], 0.0f);

			_levelPhaseManager.OnPlayerTurnComplete(this);
		}

		public void NextPhase () 
		{	
			CancelInvoke("NextPhase");
		
			//go to the next phase
			currentPhase++;

			//loop the phases around, if ever finding a weird phase
			if ((int)currentPhase >= _commands.Length || (int)currentPhase < 0)
            {
				currentPhase = PlayerPhase.restart; 
			}
		
			//kick off the command at the start of the next phase
			Invoke(_commands[(int)currentPhase], 0.0f);
		}
	}
}
