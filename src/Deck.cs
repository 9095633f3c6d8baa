/*
 * Builds every card from the Data/data XML text resource in Awake and puts them, shuffled, into a
 * DrawPile child, beside a plain CardSet used as the discard pile. AddPlayer gives each player a
 * new CardSet hand filled with handSize cards. Later draws go through DrawCards and used cards
 * through DiscardCards, and the DrawPile refills itself from this discard pile when it runs out.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

namespace Scoria {
	public class Deck : MonoBehaviour {
		
		private GameObject _drawPile;
		private GameObject _discardPile;
		private List<GameObject> _cards;
		
		// External access
		public GameObject drawPile {
			get {
				return _drawPile;
			}
		}
		public GameObject discardPile {
			get {
				return _discardPile;
			}
		}
		
		//////////////////////
		//	Monobehavior(s)
		//
		void Awake()
		{	
			// Setup draw pile
			_cards = new List<GameObject>();
			
			_drawPile = new GameObject("DrawPile");
			_drawPile.AddComponent<DrawPile>();
			_drawPile.transform.parent = transform;
			_drawPile.transform.localRotation = Quaternion.Euler(0f,180f,0f);
			_drawPile.transform.localPosition = new Vector3(80f,50f,0f);
			
			
			// Setup discard pile
			_discardPile = new GameObject("DiscardPile");
			_discardPile.AddComponent<CardSet>();
			_discardPile.transform.parent = transform;
			_discardPile.transform.localRotation = Quaternion.Euler(0f,0f,0f);
			_discardPile.transform.localPosition = new Vector3(103f,47f,10f);
			
			// Load cards from their XML data
			XmlDocument xmlData = new XmlDocument();
			xmlData.XmlResolver = null;
			print (Resources.Load("Data/data"));
			xmlData.LoadXml((Resources.Load("Data/data") as TextAsset).text);
			
			// The deck node is taken as the document's second child node, so the data file must
			// place it there.
			XmlNode deck = xmlData.ChildNodes[1];
			// Create new cards
			int count = 0;
			GameObject go;
			foreach(XmlNode child in deck.SelectNodes("cards/card")) {
				// A missing amount means one copy; type values other than attack and magic become
				// move cards.
				int numCards = ((child.Attributes["amount"])==null)?1:(int.Parse(child.Attributes["amount"].Value));
				// Each card describes a 3 by 3 grid of 9 slots, indexed column + row * 3.
				int[] tiles = new int[9];
				
				Vector2[] dir = new Vector2[child.ChildNodes.Count];
				int tilePosition = (int.Parse(child.Attributes["start"].Value));
				tiles[tilePosition] = (int.Parse(child.Attributes["stile"].Value));
				
				for (int i=0;i<child.ChildNodes.Count;i++) {
					XmlNode tileData = child.ChildNodes[i];
					Vector2 tileOffset = new Vector2(int.Parse(tileData.Attributes["x"].Value),int.Parse(tileData.Attributes["y"].Value));
					
					// Each child step moves the slot by x + y * 3 and records its offset as a
					// direction. Example: start 4 (centre), then steps (1, 0) and (0, -1), fill
					// slots 5 and 2.
					tilePosition += (int)(tileOffset.x+(tileOffset.y*3));
					tiles[tilePosition] = (int.Parse(tileData.Attributes["tile"].Value));
										
					dir[i] = tileOffset;
				}
				// Determine the cost type
				Card.CostType type;
				string typePos = child.Attributes["type"].Value;
				switch(typePos) {
					case("attack"):
					type = Card.CostType.attack;
					break;
					
					case("magic"):
					type = Card.CostType.magic;
					break;
					
					default:
					type = Card.CostType.move;
					break;
				}
				
				for(int j=0;j<numCards;j++) {
					go = new GameObject("Card"+count++);
					go.transform.parent = transform;
					go.AddComponent<BoxCollider>();
					Card c = go.AddComponent<Card>();
					
					// All copies of one card element share the same dir and tiles arrays.
					c.SetupCard(type,dir,tiles);
					_cards.Add(go);
				}
			}
			
			// AddCards empties _cards into the draw pile, so the Deck keeps no card list of its
			// own afterwards.
			_drawPile.GetComponent<DrawPile>().AddCards(this._cards);
			_drawPile.GetComponent<DrawPile>().Shuffle();
			_drawPile.GetComponent<DrawPile>().DisplayCards();
			
		}
		
		public void AddPlayer(GameObject player)
		{
			BasePlayer scriptHandle = player.GetComponent<BasePlayer>();

			GameObject cardSet = RequestCardSet();
			cardSet.name = player.name+"Hand";

			// Tell the player where its hand is
			scriptHandle.hand = cardSet;
			
			// Add x amount of cards to the handSize
			List<GameObject> cards = _drawPile.GetComponent<DrawPile>().OnRequestCards(scriptHandle.handSize);
			
			// The hand can come back short if both piles are empty.
			cardSet.GetComponent<CardSet>().AddCards(cards);
			
			//	Human vs. AI view setups
			if (scriptHandle.type == BasePlayer.PlayerType.human) {
				// add them to the screen
				cardSet.transform.position = new Vector3(-25f,-20f,0f);
				cardSet.transform.localScale = new Vector3(1.15f,1.15f,1.15f);
			} else {
				// hide them
				cardSet.SetActive(false);
			}
			
			// Take any empty spaces off the hand
			scriptHandle.CleanUpHand();
		}
		
		public GameObject RequestCardSet()
		{
			// Create new object, add CardSet script, return object in a card set
			GameObject go = new GameObject("Hand");
			go.AddComponent<CardSet>();
			go.transform.parent = transform;
			return go;
		}
		
		public void DrawCards(CardSet requester, int amount)
		{
			requester.AddCards(_drawPile.GetComponent<DrawPile>().OnRequestCards(amount));
		}
		
		public void DiscardCards(List<GameObject> cards)
		{
			CardSet discardCards = (_discardPile.GetComponent<CardSet>());
			
			for (int i=0;i<cards.Count;i++) {
				cards[i].GetComponent<Card>().selected = false;
			}
			
			discardCards.AddCards(cards);
			
			// Hide all of the cards except for the last one
			List<GameObject> discardStack = discardCards.cards;
			// Only the newest card, last in the list, stays active, so the pile shows its top
			// card.
			for(int i = 0; i < discardStack.Count; i++) {
				if(i != discardStack.Count - 1) { 
					discardStack[i].SetActive(false);
				}
			}
		}
	}

}
