using UnityEngine;
using System.Collections.Generic;

namespace Scoria
{
	/// <summary>
	/// Per-player state: board tile, type, stats, health, hand of cards and the piece model.
	/// </summary>
	public class BasePlayer : MonoBehaviour 
	{
		public enum PlayerType
		{
			spectator = 0,
			human,
			computer
		}
	
		public int tileNumber;
		public PlayerType type;

		private GameObject[] _displayHand = null;

		/// <summary>
		/// This is subtracted from the midpoint height in MovePath, so -15 raises the jump arc by
		/// 15 units.
		/// </summary>
		public float jumpAmount = -15.0f;
		public int move = 2;
		public int attack = 2;
		public int magic = 2;

		public int health = 3;

		private Deck _deckManager;
		private GameObject _hand;
		private GameObject _piece;
		private GameObject _weapon;

		public int handSize = 5;

		public GameObject hand
		{	get {return _hand;}       set {_hand = value;}
		}

		public GameObject[] displayHand {get{return _displayHand;}}

		public GameObject piece
		{
			get {return _piece;}
			// Setting the piece searches its children for one named "Sword". The last match wins,
			// and weapon is null if none is found.
			set 
			{
				_piece = value;
				_weapon = null;
			
				Transform[] children = _piece.GetComponentsInChildren<Transform>();
			
				//find the weapon game object for easy reference
				foreach (Transform child in children)
				{
					if (child.name == "Sword")
					{
						_weapon = child.gameObject;
					}
				}

				print(_weapon + " " + _piece.transform.Find("Sword"));
			}
		}
		public GameObject weapon { get {return _weapon;}}

		public void DrawCards()
		{
			CardSet cardHolder = _hand.GetComponent<CardSet>();
		
			//how many to draw
			int numCards = handSize - cardHolder.cards.Count;
		
			GameObject deck = GameObject.Find("Deck");
		
			//tell the deck to give us some cards
			deck.GetComponent<Deck>().DrawCards(cardHolder, numCards);
			CleanUpHand();
		}

		public void CleanUpHand()
		{
			if (_displayHand == null)
			{
				// Six display slots, one more than the default handSize of 5.
				_displayHand = new GameObject[6];
			}

			CardSet cardHolder = _hand.GetComponent<CardSet>();
 
			foreach (GameObject card in cardHolder.cards)
			{
				// Cards already shown keep their slot, and new cards take the first free one, so a
				// discard doesn't shift the others.
				if (System.Array.IndexOf(_displayHand, card) == -1)
				{
					for (int displayHandI = 0; displayHandI < _displayHand.Length; displayHandI++)
					{
						if (_displayHand[displayHandI] == null)
						{
							_displayHand[displayHandI] = card;
							break;
						}
					}
				}

				card.GetComponent<Card>().holder = gameObject;
				// Cards are laid out 22 units apart by slot: slot 2 sits at x = 44.
				card.transform.localPosition = new Vector3(System.Array.IndexOf(_displayHand, card) * 22, 0, 0);
			}
		}

		public bool DiscardCards(List<GameObject> cards)
		{
			GameObject deck = GameObject.Find("Deck");

			//get initialize parameters
			CardSet cardHolder = _hand.GetComponent<CardSet>();
		
			//remove the cards from the hand
			foreach (GameObject card in cards)
			{
				//make sure we can remove the card
				if (cardHolder.cards.IndexOf(card) == -1)
				{
					Debug.LogError("What are you trying to pull here!?");
					return false;
				}

				cardHolder.cards.Remove(card);

				if (System.Array.IndexOf(_displayHand, card) != -1)
				{
					_displayHand[System.Array.IndexOf(_displayHand, card)] = null;
				}
			}
		
			//tell the deck manager about the discard
			deck.GetComponent<Deck>().DiscardCards(cards);
		
			return true;
		}

		public void MovePath(Vector3[] tilePaths)
		{
			if (tilePaths.Length < 1)
			{
				Debug.LogError("No path has been set up for this");
				return;
			}

			//the current position
			Vector3 currentPosition = transform.localPosition;

			//set up control points
			Vector3[] controlPoints = new Vector3[tilePaths.Length * 3];
		
			for (int tilePosI = 0; tilePosI < tilePaths.Length; tilePosI++)
			{
				//start control point on jump
				controlPoints[tilePosI * 3] = 
					new Vector3((currentPosition.x + tilePaths[tilePosI].x) / 2,
					            (currentPosition.y + tilePaths[tilePosI].y) / 2 - jumpAmount,
					            (currentPosition.z + tilePaths[tilePosI].z) / 2);

				//second control point on land
				controlPoints[tilePosI * 3 + 1] = tilePaths[tilePosI];

				//last control point is where we are moving to. this gives us a delay when moving to multiple tiles
				controlPoints[tilePosI * 3 + 2] = tilePaths[tilePosI];

				//update the current position so we can find the intermediary position while jumping
				currentPosition = tilePaths[tilePosI];
			}
		
			//move the character
			iTween.MoveTo(gameObject, iTween.Hash("path", controlPoints,
			                                      "time", 0.5f * tilePaths.Length,
			                                      "easeType", iTween.EaseType.easeInOutCirc));
		}

		public void JumpTo(float x, float z)
		{
		}

		/// <summary>
		/// Offsets are added to the current local position, over 0.25 s.
		/// </summary>
		public void MoveTo(float x, float y, float z)
		{
			//move the character, because magic
		
			iTween.MoveTo(this.gameObject, iTween.Hash("x", gameObject.transform.localPosition.x + x,
			                                           "y", gameObject.transform.localPosition.y + y,
			                                          "z", gameObject.transform.localPosition.z + z,
			                                          "time", 0.25f));
		}
	}
}
