/*
 * A CardSet whose draws refill from the Deck's discard pile when it is empty.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Scoria {
	public class DrawPile : CardSet {
		
		public void Shuffle()
		{
			List<GameObject> temp = new List<GameObject>();
			while(_cards.Count > 0) {
				// Picks each next card at random from those left, giving a random order. Every
				// card is also reset to the pile origin and reactivated, which shows again the
				// cards hidden on the discard pile.
				GameObject go = _cards[Random.Range(0,_cards.Count)];
				temp.Add(go);
				_cards.Remove(go);
				go.transform.localPosition = new Vector3(0,0,0);
				go.SetActive(true);
			}
			_cards = temp;
		}
		
		public void DisplayCards()
		{
			DisplayCards(_cards.Count);
		}
		
		public void DisplayCards(int numberCards)
		{
		
			for(int i=0;i<numberCards;i++) {
				if (i>_cards.Count) {
					return;
				}
			}
		}
		
		public override List<GameObject> OnRequestCards(int numberCards)
		{
			
			List<GameObject> requestedCards = new List<GameObject>();

			for (int i=0; i < numberCards; i++) {
				if (_cards.Count < 1) {
					Debug.Log("Requesting cards from discard pile");
		            GameObject go = GameObject.Find("Deck");
		            // Takes the whole discard pile and reshuffles, giving up only if that still
		            // leaves nothing.
		            AddCards(go.GetComponent<Deck>().discardPile.GetComponent<CardSet>().OnRequestCards());
		            Shuffle();
					if (_cards.Count < 1) {
						Debug.LogWarning("Not enough cards to meet request");
						return requestedCards;
					}
				}
				// Pull the top card
				GameObject temp = _cards[0];
				requestedCards.Add(temp);
				_cards.Remove(temp);
			}
			
			return requestedCards;
		}
	}
}
