/*
 * Chooses and plays one card for the computer player on each Activate. It finds the other
 * "Player"-tagged object and converts both tile numbers to column and row. It then picks a
 * direction: attack if the two are orthogonally adjacent, otherwise move to share a row or column
 * and then close in along it. CheckAttackCards or CheckMoveCards turns that direction into a hand
 * index, and PlayCard has the board check and perform the play. If no card fits or the board
 * refuses it, a random card is discarded and OnActionTaken is raised.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Scoria
{
	public class BaseEnemyAi : Controller
	{
		private AudioSource _audioSource;
		private AudioClip _discardSound;

		protected override void OnAwake()
		{
			base.OnAwake();
			_audioSource = GameObject.Find("Level").GetComponent<AudioSource>();
			_discardSound = GameObject.Find("Level").GetComponent<Level>().discardSound;
		}


		override public void Activate()
		{
			// Must come first, because the base call fills _hand, which the Check methods,
			// PlayCard and the discard path all read.
			base.Activate();

			Debug.Log("It's MY TURN!");

			BasePlayer player = GetComponent<BasePlayer>();

			//get the enemy player
			GameObject enemy = null;
			GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
			// Keeps the last tagged player that isn't this object; with no other player enemy
			// stays null, no direction is chosen, and the turn falls through to a discard.
			for (int enemyI = 0; enemyI < players.Length; enemyI++)	
			{
				//if it isn't me, it's the other player
				if (players[enemyI] != gameObject)
				{
					enemy = players[enemyI];
				}
			}

			int cardIndex = -1;

			//first, if we're not in line with the enemy, try and move into line
			if (enemy != null)
			{
				int boardWidth = GameObject.Find("Board").GetComponent<Board>().boardWidth;
				// Tiles are numbered row by row, so with boardWidth 8 a tileNumber of 19 gives
				// column 19 % 8 = 3 and row 19 / 8 = 2.
				int enemyTileX = enemy.GetComponent<BasePlayer>().tileNumber % boardWidth;
				int enemyTileY = enemy.GetComponent<BasePlayer>().tileNumber / boardWidth;

				int tileX = player.tileNumber % boardWidth;
				int tileY = player.tileNumber / boardWidth;

				//check if we're on top of each other
				if ((tileX == enemyTileX) && (tileY == enemyTileY - 1))
				{
					// Adjacency is tested before any move, so a neighbouring enemy is only ever
					// attacked; without a matching attack card the turn goes to a discard, not a
					// move.
					cardIndex = CheckAttackCards(new Vector2(0, 1));
				}
				else if ((tileX == enemyTileX) && (tileY == enemyTileY + 1))
				{
					print("Can attack player!");
					cardIndex = CheckAttackCards(new Vector2(0, -1));
				}
				else if ((tileY == enemyTileY) && (tileX == enemyTileX - 1))
				{
					print("Can attack player!");
					cardIndex = CheckAttackCards(new Vector2(1, 0));
				}
				else if ((tileY == enemyTileY) && (tileX == enemyTileX + 1))
				{
					print("Can attack player!");
					cardIndex = CheckAttackCards(new Vector2(-1, 0));
				}
				else if (tileY == enemyTileY)
				{
					print("Maybe move horizontal?");
					if (tileX < enemyTileX)
					{
						cardIndex = CheckMoveCards(new Vector2(1, 0));
					}
					else
					{
						cardIndex = CheckMoveCards(new Vector2(-1, 0));
					}
				}
				else if (tileX == enemyTileX)
				{
					print("Maybe move vertical?");
					if (tileY < enemyTileY)
					{
						print("Player below? me" + tileY + " you" + enemyTileY);
						cardIndex = CheckMoveCards(new Vector2(0, 1));
					}
					else
					{
						print("Player above? me" + tileY + " you" + enemyTileY);
						cardIndex = CheckMoveCards(new Vector2(0, -1));
					}
				}
				else if (Mathf.Abs(tileX - enemyTileX) > Mathf.Abs(tileY - enemyTileY))
				{
					// Off both lines, the shorter gap is closed first: from (1, 1) toward (4, 2),
					// dx 3 beats dy 1, so a (0, 1) step puts both in row 2 and the next turn uses
					// the same-row branch.
					print("Let's try and move vertical");
					if (tileY < enemyTileY)
					{
						cardIndex = CheckMoveCards(new Vector2(0, 1));
					}
					else
					{
						cardIndex = CheckMoveCards(new Vector2(0, -1));
					}
				}
				else
				{
					print("Let's try and move horizontal");
					if (tileX < enemyTileX)
					{
						cardIndex = CheckMoveCards(new Vector2(1, 0));
					}
					else
					{
						cardIndex = CheckMoveCards(new Vector2(-1, 0));
					}
				}
			}

			// -1 means no held card fits the chosen direction. A card whose path the board refuses
			// is not played either, and a card is wasted instead, so the turn still ends.
			if (cardIndex == -1 || !PlayCard(cardIndex))
			{
				//get a card to discard
				List<GameObject> cardList = _hand.GetComponent<CardSet>().cards;

				List<GameObject> cardsDiscarded = new List<GameObject>();
				// Random.Range with int bounds excludes the upper one, so any index 0..Count-1 can
				// be picked; this needs the hand to hold at least one card.
				cardsDiscarded.Add(cardList[Random.Range(0, cardList.Count)]);

				_audioSource.PlayOneShot(_discardSound);

				Debug.Log("And I waste a card!");
				player.DiscardCards(cardsDiscarded);
				// The player's PlayerPhaseManager listens for this event to leave its action
				// phase.
				OnActionTaken();
			}
		}

		bool PlayCard(int cardNumber)
		{
			print ("Play Card!" + cardNumber);

			Card card = _hand.GetComponent<CardSet>().cards[cardNumber].GetComponent<Card>();
			Board board = GameObject.Find("Board").GetComponent<Board>();
			board.ClearMovementVector();

			BasePlayer basePlayer = GetComponent<BasePlayer>();

			bool played = false;
			// A cost type other than attack or move matches no case, leaving played false so
			// Activate discards instead.
			switch (card.costType)
			{
				case Card.CostType.attack:
				{
					// The card is discarded only if the board accepts its path from the current
					// tile; otherwise the hand is unchanged and false is returned.
					if (board.TestAttackVector(basePlayer.tileNumber, card.directionList) == true)
					{
						GameObject.Find("Board").GetComponent<Board>().AttackPiece(basePlayer, card.directionList);
						DiscardCard(card.gameObject);
						played = true;
					}
					break;
				}
				
				case Card.CostType.move:
				{
					if (board.TestMovementVector(basePlayer.tileNumber, card.directionList) == true)
					{
						GameObject.Find("Board").GetComponent<Board>().MovePiece(basePlayer, card.directionList);
						DiscardCard(card.gameObject);
						played = true;
					}
					break;
				}
			}
			return played;
		}

		void DiscardCard(GameObject card)
		{
			List<GameObject> cardsDiscarded = new List<GameObject>();
			cardsDiscarded.Add(card);
			GetComponent<BasePlayer>().DiscardCards(cardsDiscarded);
		}

		/// <summary>
		/// Returns the first hand index of an attack card whose first step equals direction, or -1;
		/// later steps aren't checked, so PlayCard's board test can still refuse it.
		/// </summary>
		int CheckAttackCards(Vector2 direction)
		{
			List<GameObject> cardList = _hand.GetComponent<CardSet>().cards;
			for (int cardI = 0; cardI < cardList.Count; cardI++)
			{
				Card card = cardList[cardI].GetComponent<Card>();
				if (card.costType == Card.CostType.attack &&
				    card.directionList[0].x == direction.x &&
				    card.directionList[0].y == direction.y)
				{
					return cardI;
				}
			}

			return -1;
		}


		/// <summary>
		/// Like CheckAttackCards, but only single-step move cards qualify, so a match moves exactly
		/// one tile.
		/// </summary>
		int CheckMoveCards(Vector2 direction)
		{
			List<GameObject> cardList = _hand.GetComponent<CardSet>().cards;
			for (int cardI = 0; cardI < cardList.Count; cardI++)
			{
				Card card = cardList[cardI].GetComponent<Card>();
				if (card.costType == Card.CostType.move &&
				    card.directionList.Length == 1 &&
				    card.directionList[0].x == direction.x &&
				    card.directionList[0].y == direction.y)
				{
					return cardI;
				}
			}
		
			return -1;
		}
	}
}
