/*
 * Ends the computer turn by discarding one random hand card and raising OnActionTaken, with no
 * board action; base.Activate must run first to fill _hand.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Scoria
{
	public class CardWastingController : Controller
	{
		// Use this for initialization
		void Start () 
		{
		}
	
		override public void Activate()
		{	
			base.Activate();

			Debug.Log("It's MY TURN!");
		
			BasePlayer player = GetComponent<BasePlayer>();

			List<GameObject> cardList = _hand.GetComponent<CardSet>().cards;

			List<GameObject> cardsDiscarded = new List<GameObject>();
			cardsDiscarded.Add(cardList[Random.Range(0, cardList.Count)]);

			player.DiscardCards(cardsDiscarded);

			Debug.Log("And I waste a card!");
			OnActionTaken();
		}
	}
}
