using UnityEngine;

namespace Scoria
{
	/// <summary>
	/// Base for player controllers. Activate starts a turn, and OnActionTaken tells listeners the
	/// turn's action is done.
	/// </summary>
	public class Controller : MonoBehaviour 
	{
		protected GameObject _hand;

		//game events for the controller
		public delegate void ActionTaken();
		public ActionTaken OnActionTaken;

		// Use this for initialization
		void Awake () 
		{
			OnAwake();
		}

		protected virtual void OnAwake()
		{
		}
	
		// Use this for initialization
		void Start () 
		{
			// += appends, so listeners added earlier, such as the player phase manager, stay
			// subscribed.
			OnActionTaken += new ActionTaken(BaseActionTaken);
		}
	
		virtual public void Activate()
		{
			//then get the hand
			GetHand();
		}

		private void GetHand()
		{
			// The hand is fetched once and cached; if the player's hand is later replaced, the old
			// one is still used.
			if (_hand != null)
				return;
		
			BasePlayer basePlayer = gameObject.GetComponent<BasePlayer>();
			_hand = basePlayer.hand;
		}

		void BaseActionTaken()
		{
			Debug.Log("Base Action was taken!");
		}	

		//NOTE: if you override this, you must call the base, otherwise all the other components listening for
		//the event will not receive it!!!
		virtual public void OnActionComplete()
		{
			// Skips invoking when nobody is subscribed.
			if (OnActionTaken != null)
				OnActionTaken();
		}	
	}
}
