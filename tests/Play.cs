using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Scoria;
using UnityEngine;

// The engine's scene is static, so the tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Scoria.Tests
{
	/// <summary>
	/// Loads DemoLevel through the example, plays it through the console player and arranges it
	/// through the game's own objects.
	/// </summary>
	public static class Play
	{
		// With "wait 4" after loading, round 1 is in Player1's action phase.
		public const string ToPlayer1Action = "wait 4";

		public static void Start(string commands)
		{
			DemoLevel.Load();
			Run(commands);
		}

		public static void Run(string commands)
		{
			ConsolePlayer.Run(new StringReader(commands));
		}

		/// <summary>
		/// Runs the commands and returns what the game printed.
		/// </summary>
		public static string Output(string commands)
		{
			TextWriter console = Console.Out;
			StringWriter output = new StringWriter();
			Console.SetOut(output);
			try
			{
				Run(commands);
			}
			finally
			{
				Console.SetOut(console);
			}
			return output.ToString();
		}

		public static T Find<T>(string name)
		{
			return GameObject.Find(name).GetComponent<T>();
		}

		public static BasePlayer Player(int number)
		{
			return Find<BasePlayer>("Player" + number);
		}

		public static List<GameObject> Hand(BasePlayer player)
		{
			return player.hand.GetComponent<CardSet>().cards;
		}

		public static List<GameObject> DiscardPile
		{
			get { return Find<Deck>("Deck").discardPile.GetComponent<CardSet>().cards; }
		}

		public static CardSet DrawPileSet
		{
			get { return Find<Deck>("Deck").drawPile.GetComponent<CardSet>(); }
		}

		/// <summary>
		/// A card's kind and path, as "move 0 -1" or "attack 1 0 1 0".
		/// </summary>
		public static string Path(GameObject card)
		{
			Card c = card.GetComponent<Card>();
			return c.costType + string.Concat(c.directionList.Select(step => " " + step.x + " " + step.y));
		}

		/// <summary>
		/// Replaces the player's hand with cards of these paths, taken from the piles or from the
		/// other player's hand.
		/// </summary>
		public static List<GameObject> Deal(int number, params string[] paths)
		{
			BasePlayer player = Player(number), other = Player(3 - number);
			player.DiscardCards(new List<GameObject>(Hand(player)));
			List<GameObject> cards = new List<GameObject>();
			foreach (string path in paths)
			{
				GameObject card = DrawPileSet.cards.Concat(DiscardPile).FirstOrDefault(c => Path(c) == path && !cards.Contains(c));
				if (card == null)
				{
					card = Hand(other).Find(c => Path(c) == path);
					other.DiscardCards(new List<GameObject> { card });
				}
				DrawPileSet.cards.Remove(card);
				DiscardPile.Remove(card);
				card.SetActive(true);
				cards.Add(card);
			}
			player.hand.GetComponent<CardSet>().AddCards(new List<GameObject>(cards));
			player.CleanUpHand();
			return cards;
		}

		/// <summary>
		/// Stands the player on the tile, as Board.MovePiece leaves it.
		/// </summary>
		public static void Place(int number, int tile)
		{
			Board board = Find<Board>("Board");
			BasePlayer player = Player(number);
			board.objectLayer[player.tileNumber] = null;
			player.tileNumber = tile;
			board.objectLayer[tile] = player.gameObject;
			board.UpdatePieceLocation(player.piece, tile);
		}

		public static bool Shown(string name)
		{
			return GameObject.Find(name) != null;
		}
	}
}
