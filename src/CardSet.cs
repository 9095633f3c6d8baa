/*
 * Holds an ordered list of card objects parented under this object; index 0 is the top card.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Scoria {
	public class CardSet : MonoBehaviour {
		////////////////
		//	Member(s)
		//
		protected List<GameObject> _cards;
		
		
		// External access
		public List<GameObject> cards {
			get {
				return _cards;
			}
		}
		
		
		//////////////////
		//	Monobehavior(s)
		//
		void Awake()
		{
			_cards = new List<GameObject>();
		}
		
		public virtual void AddCards(List<GameObject> newCards)
		{
			// Drains newCards: each card leaves the caller's list, is reparented here with its
			// transform reset, and is marked as held by this set.
			while(newCards.Count >0) {
				GameObject go = newCards[0];
				_cards.Add(go);
				newCards.Remove(go);
				// Have it take right rotation
				go.transform.parent = transform;
				go.transform.localRotation = Quaternion.Euler(0f,0f,0f);
				go.transform.localPosition = new Vector3(0f,0f,0f);
				go.transform.localScale = new Vector3(1.0f,1f,1f);
				go.GetComponent<Card>().holder = gameObject;
			}
		}
		
		public virtual List<GameObject> OnRequestCards()
		{
			return OnRequestCards(_cards.Count);
		}
		
		public virtual List<GameObject> OnRequestCards(int cardCount)
		{
			List<GameObject> requestedCards = new List<GameObject>();
			
			// Cards come off the front. A short set returns what it has, with a warning.
			for (int i=0; i < cardCount; i++) {
				if (_cards.Count < 1) {
					Debug.LogWarning("Not enough cards to meet request");
					return requestedCards;
				}
				
				GameObject temp = _cards[0];
				requestedCards.Add(temp);
				_cards.Remove(temp);
			}
			
			return requestedCards;
		}
	}
}
