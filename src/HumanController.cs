/*
 * Runs the human player's turn through the Trash and Go buttons. Activate opens the turn, and
 * UpdateUI rebuilds _cardQueue from the cards marked selected. It enables Go for exactly one card
 * and Trash for one or more, and SelectCard also disables Go when the board rejects that one
 * card's path. ExecuteAction plays the single queued card on the board, while Discard wastes every
 * queued card and raises OnActionTaken. Both end with the queue cleared and _currentTurn false.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Scoria
{
	public class HumanController : Controller
	{
		private UI _ui;
		private List<GameObject> _cardQueue;
		
		/// <summary>
		/// Gates SelectCard so that selections made outside this player's turn change no buttons.
		/// </summary>
		private bool _currentTurn;
		public bool currentTurn {get{return _currentTurn;}}

		// Use this for initialization
		void Start () 
		{
			_ui = GameObject.Find("UI").GetComponent<UI>();
			_cardQueue = new List<GameObject>();

			//make sure the buttons are off
			_ui.DisableButton("Trash");
			_ui.DisableButton("Go");

			_currentTurn = false;
		}
	
		override public void Activate()
		{	
			base.Activate();

			Debug.Log("It's Player turn!");
			_currentTurn = true;

			_ui.DisableButton("Trash");
			_ui.DisableButton("Go");

			UpdateUI();
		}
	
		public void Discard()
		{
			base.Activate();
		
			//disable buttons
			_ui.DisableButton("Trash");
			_ui.DisableButton("Go");

			BasePlayer player = GetComponent<BasePlayer>();

			Debug.Log("And I waste " + _cardQueue.Count + " card(s)!");

			player.DiscardCards(_cardQueue);
			_cardQueue.Clear();

			_currentTurn = false;

			OnActionTaken();
		}

		public void ExecuteAction()
		{
			// Needs a non-empty queue; UpdateUI enables Go only when exactly one card is selected,
			// so only _cardQueue[0] is used.
			Card card = _cardQueue[0].GetComponent<Card>();
			switch(card.costType)
			{
				case Card.CostType.move:
				{
					ExecuteMove();
					break;
				}

				case Card.CostType.attack:
				{
					ExecuteAttack();
					break;
				}
			}
		}

		public void ExecuteAttack()
		{
			Debug.Log("And we attack!");
		
			BasePlayer player = GetComponent<BasePlayer>();
		
			Card card = _cardQueue[0].GetComponent<Card>();
			GameObject.Find("Board").GetComponent<Board>().AttackPiece(player, card.directionList);

			OnExecuteComplete();
			_currentTurn = false;
		}

		public void ExecuteMove()
		{
			Debug.Log("And we move!");
		
			BasePlayer player = GetComponent<BasePlayer>();
		
			Card card = _cardQueue[0].GetComponent<Card>();
			GameObject.Find("Board").GetComponent<Board>().MovePiece(player, card.directionList);

			OnExecuteComplete();
		}

		/// <summary>
		/// Discards the played card and ends the turn locally; OnActionTaken is raised separately
		/// through OnActionComplete, not here.
		/// </summary>
		public void OnExecuteComplete()
		{
			//disable buttons
			_ui.DisableButton("Trash");
			_ui.DisableButton("Go");

			BasePlayer player = GetComponent<BasePlayer>();
			player.DiscardCards(_cardQueue);
			
			_cardQueue.Clear();
			_currentTurn = false;
		}

		public void OnActionComplete()
		{
			OnActionTaken();
		}

		public void SelectCard(Card card)
		{
			if (_currentTurn == false)
				return;
		
			UpdateUI();

			//while a card is displaying a battle phase, show the path in case it has alternatives
			Board boardController = GameObject.Find("Board").GetComponent<Board>();
			boardController.ClearMovementVector();

			// The board check applies only to a single selection, because UpdateUI has already
			// disabled Go for zero or several cards.
			if (_cardQueue.Count == 1)
			{
				Card c = _cardQueue[0].GetComponent<Card>();
				BasePlayer player = GetComponent<BasePlayer>();

				bool showExecute = false;
				switch (c.costType)
				{
					case Card.CostType.attack:
					{
						showExecute = boardController.TestAttackVector(player.tileNumber, c.directionList);
						break;
					}
				
					case Card.CostType.move:
					{
						showExecute = boardController.TestMovementVector(player.tileNumber, c.directionList);
						break;
					}
				}

				if(!showExecute)
				{
					_ui.DisableButton("Go");
				}
			}
		}

		public void UpdateUI()
		{
			//find out if we can show the discard or go buttons
			List<GameObject> cardsHeld = _hand.GetComponent<CardSet>().cards;

			// Rebuilt from scratch in hand order on each call, so deselected cards drop out; for
			// example, two selected cards give count 2, Go off and Trash on.
			_cardQueue.Clear();

			int count = 0;
			for (int i = 0; i < cardsHeld.Count; ++i)
			{
				if (cardsHeld[i].GetComponent<Card>().selected)
				{
					++count;
					_cardQueue.Add(cardsHeld[i]);
				}
			}

			//if no cards or too many cards are picked, disable "GO"
			if (count == 0 || count > 1)
			{
				_ui.DisableButton("Go");
			}
			else
			{
				_ui.EnableButton("Go");
			}

			//if no cards are picked, disable the "Trash" button
			if (count == 0)
			{
				_ui.DisableButton("Trash");
			}
			else
			{
				//otherwise, make it available
				_ui.EnableButton("Trash");
			}
		}
	}
}
