/*
 * Drives the game with scripts of commands (wait in seconds, click, hover, key), then checks scene
 * objects, component fields and printed text. The board is 11 by 11, numbered row by row, so tile
 * = 11 × row + column. A tile sits ten units a step, at x = 10 × column and z = -10 × row: tile 93
 * is row 8, column 5, at x = 50, z = -80. A card step of "0 -1" moves one row up, which is 11
 * lower in tile number.
 */
using System.Collections.Generic;
using System.Linq;
using Scoria;
using UnityEngine;
using Xunit;
using static Scoria.Tests.Play;

namespace Scoria.Tests
{
	/// <summary>
	/// One test a job of shared/design.md, in its order.
	/// </summary>
	public class JobTests
	{
		[Fact]
		public void StartBuildsTheBoardAndPlayersThenDealsAndStartsRoundOne()
		{
			Start("wait 1");
			Assert.True(Shown("Tile_0") && Shown("Tile_120") && !Shown("Tile_121"));
			Assert.Equal(121, Find<Board>("Board").objectLayer.Count);
			// 115 is row 10, column 5, the middle of the last row; 16 is row 1, column 5.
			Assert.Equal(115, Player(1).tileNumber);
			Assert.Equal("BlueGamePiece(Clone)", Player(1).piece.name);
			Assert.Equal(16, Player(2).tileNumber);
			Assert.Equal("RedGamePiece(Clone)", Player(2).piece.name);
			Assert.Null(Player(1).hand);

			// Within 0.6 s more, each player holds five cards and 26 of the 36 cards are left on
			// the draw pile.
			Run("wait 0.6");
			Assert.Equal(5, Hand(Player(1)).Count);
			Assert.Equal(5, Hand(Player(2)).Count);
			Assert.Equal(26, DrawPileSet.cards.Count);
			Assert.Equal(1, Find<LevelPhaseManager>("Level").turnNumber);
			Assert.True(Shown("Digit1"));
		}

		[Fact]
		public void RoundsCycleThroughBothPlayersAndTheCountdown()
		{
			Start(ToPlayer1Action);
			UI ui = Find<UI>("UI");
			Assert.Equal(PlayerPhaseManager.PlayerPhase.action, Player(1).GetComponent<PlayerPhaseManager>().currentPhase);
			Assert.Equal(0, ui._currentPlayer);
			// The icon of the player not on turn is turned 180 degrees about y; with index 0 on
			// turn, only the second icon is turned.
			Assert.NotEqual(180f, ui.playersIcon[0].transform.rotation.eulerAngles.y);
			Assert.Equal(180f, ui.playersIcon[1].transform.rotation.eulerAngles.y);

			Run("click " + Hand(Player(1))[0].name + "\nclick Trash\nwait 1.5");
			Assert.Equal(1, ui._currentPlayer);
			Assert.Equal(PlayerPhaseManager.PlayerPhase.none, Player(1).GetComponent<PlayerPhaseManager>().currentPhase);

			Run("wait 5");
			Assert.Equal(2, Find<LevelPhaseManager>("Level").turnNumber);
			Assert.True(Shown("Digit2"));
			Assert.False(Shown("Digit1"));
		}

		[Fact]
		public void ChoosingCardsEnablesGoForOneAcceptedPathAndTrashForAny()
		{
			Start(ToPlayer1Action);
			// From 115 on the last row, "move 0 -1" reaches 104, but "move 0 1" would go below row
			// 10 and off the board.
			List<GameObject> cards = Deal(1, "move 0 -1", "move 0 1");
			GoButton go = Find<GoButton>("Go");
			TrashButton trash = Find<TrashButton>("Trash");

			Run("click " + cards[0].name + "\nwait 0.3");
			Assert.True(cards[0].GetComponent<Card>().selected);
			Assert.Equal(-10f, cards[0].transform.position.y);
			Assert.True(go.standardButton.activeSelf && trash.standardButton.activeSelf);
			Assert.True(Shown("ValidSelect(Clone)"));

			// With both cards chosen Go is disabled, as the pair gives no accepted path, while
			// Trash takes any choice.
			Run("click " + cards[1].name);
			Assert.True(go.disableButton.activeSelf && trash.standardButton.activeSelf);

			Run("click " + cards[0].name);
			Assert.False(cards[0].GetComponent<Card>().selected);
			// Alone, the card whose path leaves the board.
			Assert.True(go.disableButton.activeSelf && trash.standardButton.activeSelf);

			Run("click " + cards[1].name);
			Assert.True(go.disableButton.activeSelf && trash.disableButton.activeSelf);
		}

		[Fact]
		public void GoMovesThePieceAlongTheCardsPathAndPrintsTheBoard()
		{
			Start(ToPlayer1Action);
			GameObject card = Deal(1, "move 0 -1 0 -1")[0];

			string printed = Output("click " + card.name + "\nclick Go\nwait 1.2");
			Assert.Equal(93, Player(1).tileNumber);
			Assert.Equal(Player(1).gameObject, Find<Board>("Board").objectLayer[93]);
			// Compared as text, which rounds each axis to two decimals, so the float sums along
			// the path need not match exactly.
			Assert.Equal(new Vector3(50, 2.2f, -80).ToString(), Player(1).piece.transform.position.ToString());
			Assert.Contains(card, DiscardPile);
			string empty = "00000000000\n", piece = "00000X00000\n";
			// The board is printed a row a line and a character a tile: rows 1 and 8 hold an X in
			// column 5 for the two pieces, and the other nine rows are zeros.
			Assert.Contains(empty + piece + string.Concat(Enumerable.Repeat(empty, 6)) + piece + empty + empty, printed);

			Run("wait 1");
			Assert.Equal(1, Find<UI>("UI")._currentPlayer);
		}

		[Fact]
		public void GoWithAnAttackCardHitsPlayer2()
		{
			Start(ToPlayer1Action);
			// Tile 104 is one row above 115, so "attack 0 -1" from Player 1 lands on Player 2.
			Place(2, 104);
			GameObject card = Deal(1, "attack 0 -1")[0];

			Run("click " + card.name + "\nclick Go\nwait 1");
			Assert.Equal(2, Player(2).health);
			GameObject[] hearts = Find<UI>("UI").hearts[1].GetComponent<Hearts>().hearts;
			// Each heart follows health by index: at 2, hearts 0 and 1 show and heart 2 is hidden.
			Assert.True(hearts[0].activeSelf && hearts[1].activeSelf);
			Assert.False(hearts[2].activeSelf);
			Assert.Equal(3, Player(1).health);
		}

		[Fact]
		public void TrashDiscardsTheChosenCardsAndEndsTheAction()
		{
			Start(ToPlayer1Action);
			List<GameObject> hand = Hand(Player(1));
			GameObject first = hand[0], second = hand[1];

			Run("click " + first.name + "\nclick " + second.name + "\nclick Trash");
			Assert.Equal(3, hand.Count);
			Assert.Equal(new[] { first, second }, DiscardPile);
			Assert.Equal(PlayerPhaseManager.PlayerPhase.end, Player(1).GetComponent<PlayerPhaseManager>().currentPhase);
		}

		[Fact]
		public void ComputerAttacksPlayer1WhenNextToItWithAMatchingCard()
		{
			Start(ToPlayer1Action);
			Place(2, 104);
			// From 104, "attack 0 1" reaches 115, where Player 1 stands, so Player 2 attacks
			// rather than moves and stays on 104.
			Deal(2, "attack 0 1");

			Run("click " + Hand(Player(1))[0].name + "\nclick Trash\nwait 3");
			Assert.Equal(2, Player(1).health);
			Assert.Equal(104, Player(2).tileNumber);
		}

		[Fact]
		public void DrawingFromAnEmptyPileTakesBackTheDiscardPileShuffled()
		{
			Start(ToPlayer1Action);
			Find<Deck>("Deck").DiscardCards(DrawPileSet.OnRequestCards(DrawPileSet.cards.Count));
			Run("click " + Hand(Player(1))[0].name + "\nclick " + Hand(Player(1))[1].name + "\nclick Trash\nwait 6");

			Assert.Equal(5, Hand(Player(1)).Count);
			Assert.Empty(DiscardPile);
			// Every card not in a hand, of the 36, is back on the draw pile, and each is active
			// again.
			Assert.Equal(36 - 5 - Hand(Player(2)).Count, DrawPileSet.cards.Count);
			Assert.All(DrawPileSet.cards, card => Assert.True(card.activeSelf));
		}

		[Fact]
		public void SuperWeaponArmsNineTargetsEveryFourthRoundAndHitsThePlayersOnThem()
		{
			Start(ToPlayer1Action);
			Find<LevelPhaseManager>("Level").turnNumber = 3;
			Run("click " + Hand(Player(1))[0].name + "\nclick Trash\nwait 5");

			List<GameObject> targets = Find<SatelliteRay>("Level").targets;
			Assert.Equal(4, Find<LevelPhaseManager>("Level").turnNumber);
			Assert.Equal(9, targets.Count);
			// Inverts the tile layout: x = 50, z = -80 gives 5 - (-8 × 11) = 93.
			List<int> tiles = targets.ConvertAll(target => (int)target.transform.position.x / 10 - (int)target.transform.position.z / 10 * 11);
			int tile = tiles.Find(t => tiles.FindAll(other => other == t).Count == 1);
			// The chosen tile holds exactly one of the nine targets. If Player 2 already stands
			// there, it is the victim, so the two pieces never share a tile; otherwise Player 1 is
			// moved onto it.
			int victim = tile == Player(2).tileNumber ? 2 : 1;
			Place(victim, tile);
			// Player2 holds only two-step moves, so it only wastes cards.
			Deal(2, "move 0 -1 0 -1", "move 0 -1 0 -1", "move 0 1 0 1", "move 0 1 0 1", "move 1 0 1 0");

			Run("wait 4\nclick " + Hand(Player(1))[0].name + "\nclick Trash\nwait 18");
			Assert.Equal(2, Player(victim).health);
			Assert.False(Find<UI>("UI").hearts[victim - 1].GetComponent<Hearts>().hearts[2].activeSelf);
			Assert.False(Shown("TargetHolder"));
			Assert.Equal(5, Find<LevelPhaseManager>("Level").turnNumber);
		}

		[Fact]
		public void GameEndsAtZeroHealthWithTheDeathSoundAndTheGameOverScreen()
		{
			Start(ToPlayer1Action);
			Place(2, 104);
			Player(2).health = 1;
			GameObject card = Deal(1, "attack 0 -1")[0];

			string printed = Output("click " + card.name + "\nclick Go");
			Assert.Contains("(sound: death)", printed);
			Assert.Equal(LevelPhaseManager.Phase.none, Find<LevelPhaseManager>("Level").currentPhase);
			Assert.False(Shown("EndScreen"));

			Run("wait 2.5");
			Assert.True(Shown("EndScreen"));
			// WinnerText is at x = -15 when Player 1 wins and at 70 when Player 2 does, as the
			// next test checks.
			Assert.Equal(-15f, GameObject.Find("WinnerText").transform.localPosition.x);

			Run("wait 10");
			Assert.Equal(1, Find<LevelPhaseManager>("Level").turnNumber);
			Assert.Equal(PlayerPhaseManager.PlayerPhase.none, Player(2).GetComponent<PlayerPhaseManager>().currentPhase);
		}

		[Fact]
		public void GoAgainStartsAFreshGame()
		{
			Start(ToPlayer1Action);
			Player(1).health = 1;
			Find<Level>("Level").OnPieceAttacked(Player(1).gameObject);
			Run("wait 2.5");
			Assert.Equal(70f, GameObject.Find("WinnerText").transform.localPosition.x);

			// Assert.Single on the Player tag checks that only the new Player1 remains after the
			// reload.
			Run("click GoAgain\n" + ToPlayer1Action);
			Assert.False(Shown("EndScreen"));
			Assert.Equal(3, Player(1).health);
			Assert.Equal(5, Hand(Player(1)).Count);
			Assert.Equal(1, Find<LevelPhaseManager>("Level").turnNumber);
			Assert.Single(GameObject.FindGameObjectsWithTag("Player"), player => player.name == "Player1");
		}

		[Fact]
		public void ButtonsShowTheRolloverUnlessDisabledAndIgnoreClicksWhenDisabled()
		{
			Start(ToPlayer1Action);
			GoButton go = Find<GoButton>("Go");
			TrashButton trash = Find<TrashButton>("Trash");
			List<GameObject> hand = Hand(Player(1));

			Run("hover Go");
			Assert.True(go.disableButton.activeSelf);
			Assert.False(go.rolloverButton.activeSelf);

			Run("click " + hand[0].name + "\nclick " + hand[1].name + "\nclick Go");
			Assert.Equal(5, hand.Count);
			Assert.Equal(PlayerPhaseManager.PlayerPhase.action, Player(1).GetComponent<PlayerPhaseManager>().currentPhase);

			Run("hover Trash");
			Assert.True(trash.rolloverButton.activeSelf);
			Assert.False(trash.standardButton.activeSelf);
			// Hovering another object sends OnMouseExit to the one hovered before, which puts
			// Trash back to its standard image.
			Run("hover Go");
			Assert.True(trash.standardButton.activeSelf);
			Assert.False(trash.rolloverButton.activeSelf);
		}

		[Fact]
		public void EscapeQuits()
		{
			// Escape at 0.5 s comes before the deal, and quitting stops the command loop, so "wait
			// 2" never runs.
			Start("wait 0.5\nkey Escape\nwait 2");
			Assert.Null(Player(1).hand);
		}

		[Fact]
		public void CardWastingControllerDiscardsOneCardAndReportsIt()
		{
			Start("wait 2");
			GameObject waster = new GameObject("Waster");
			waster.AddComponent<BasePlayer>().type = BasePlayer.PlayerType.computer;
			CardWastingController controller = waster.AddComponent<CardWastingController>();
			Find<Deck>("Deck").AddPlayer(waster);
			int reports = 0;
			controller.OnActionTaken += () => reports++;

			controller.Activate();
			Assert.Equal(4, Hand(waster.GetComponent<BasePlayer>()).Count);
			Assert.Single(DiscardPile);
			Assert.Equal(1, reports);
		}

		[Fact]
		public void BaseSpinTurnsByItsSpeedsInDegreesPerSecond()
		{
			// Over 2 s, 100 frames of 0.02 s, each axis turns by speed × 2: 180, -90 and 20.
			Start("wait 0.1");
			BaseSpin spin = new GameObject("Spinner").AddComponent<BaseSpin>();
			spin.spinSpeedX = 90;
			spin.spinSpeedY = -45;
			spin.spinSpeedZ = 10;

			Run("wait 2");
			Vector3 angles = spin.transform.rotation.eulerAngles;
			Assert.Equal(180, angles.x, 1);
			Assert.Equal(-90, angles.y, 1);
			Assert.Equal(20, angles.z, 1);
		}
	}
}
