/*
 * Each test loads DemoLevel with Start, drives the game with console commands through Run and
 * arranges state with Deal and Place. It then checks the board, phase managers, deck and UI
 * objects directly. Markers counts the select markers that the board's vector checks leave under
 * TestArea.
 */
using System.Linq;
using Scoria;
using UnityEngine;
using Xunit;
using static Scoria.Tests.Play;

namespace Scoria.Tests
{
	/// <summary>
	/// The rules, branches and error paths that the jobs rest on.
	/// </summary>
	public class RuleTests
	{
		/// <summary>
		/// Steps are tile offsets, so with rows of 11 tiles one north step from 115 lands on 104.
		/// </summary>
		private static readonly Vector2 North = new Vector2(0, -1), South = new Vector2(0, 1), East = new Vector2(1, 0);

		private static int Markers(string name)
		{
			// Spawned markers carry Unity's "(Clone)" suffix, so only instances are counted.
			return GameObject.Find("TestArea").GetComponentsInChildren<Transform>().Count(marker => marker.name == name + "(Clone)");
		}

		[Fact]
		public void MovementVectorStopsAtTheEdgesAndAtTheFirstOccupiedTile()
		{
			Start("wait 2");
			Board board = Find<Board>("Board");

			// A south step from 115 is refused, so 115 lies on the bottom row.
			Assert.False(board.TestMovementVector(115, new[] { South }));
			// Tile 10 ends row 0: a step east must not wrap to tile 11.
			Assert.False(board.TestMovementVector(10, new[] { East }));
			Assert.True(board.TestMovementVector(115, new[] { North, North }));
			// The valid two-step path leaves two ValidSelect markers, on 104 and 93.
			Assert.Equal(2, Markers("ValidSelect"));

			Place(2, 104);
			// With Player2 on 104, the path is blocked at its first step, which gets one
			// InvalidSelect marker.
			Assert.False(board.TestMovementVector(115, new[] { North, North }));
			Assert.Equal(1, Markers("InvalidSelect"));
		}

		[Fact]
		public void AttackVectorNeedsAnOccupiedTileAndAPathOnTheBoard()
		{
			Start("wait 2");
			Board board = Find<Board>("Board");

			// An attack needs an occupied tile, so the north step onto the empty 104 is refused.
			Assert.False(board.TestAttackVector(115, new[] { North }));
			Place(2, 104);
			// Only one ValidSelect marker appears for this two-step attack.
			Assert.True(board.TestAttackVector(115, new[] { North, North }));
			Assert.Equal(1, Markers("ValidSelect"));
			// Tile 5 is in row 0, so a north step leaves the board.
			Assert.False(board.TestAttackVector(5, new[] { North }));

			// Next to Player1 on the bottom row, a two-step attack leaves the board.
			Assert.False(board.TestAttackVector(104, new[] { South, South }));
		}

		[Fact]
		public void ComputerMovesTowardPlayer1ElseWastesACard()
		{
			Start(ToPlayer1Action);
			// Holding only a south move, the computer ends its turn on 27.
			Deal(2, "move 0 1");
			Run("click " + Hand(Player(1))[0].name + "\nclick Trash\nwait 3");
			Assert.Equal(27, Player(2).tileNumber);

			Run("wait 6");
			// From 27, none of these cards moves it, and one card is spent, leaving 4 of the 5.
			Deal(2, "move 0 -1", "move 0 -1", "move 1 0 1 0", "attack 0 1", "attack -1 0");
			Run("click " + Hand(Player(1))[0].name + "\nclick Trash\nwait 3");
			Assert.Equal(27, Player(2).tileNumber);
			Assert.Equal(4, Hand(Player(2)).Count);
		}

		[Fact]
		public void ComputerWastesACardWhenTheBoardRefusesItsAttack()
		{
			Start(ToPlayer1Action);
			Place(2, 104);
			// From 104 the two-step south attack leaves the board, so the attack fails.
			Deal(2, "attack 0 1 0 1", "move 0 -1", "move 0 -1", "move 1 0", "move -1 0");
			Run("click " + Hand(Player(1))[0].name + "\nclick Trash\nwait 3");

			Assert.Equal(4, Hand(Player(2)).Count);
			// Player1 keeps 3 health, and the round still reaches turn 2.
			Assert.Equal(3, Player(1).health);
			Run("wait 3");
			Assert.Equal(2, Find<LevelPhaseManager>("Level").turnNumber);
		}

		[Fact]
		public void LevelPhaseManagerIgnoresStaleAndRepeatedTurnReports()
		{
			Start(ToPlayer1Action);
			LevelPhaseManager levelPhaseManager = Find<LevelPhaseManager>("Level");
			PlayerPhaseManager first = Player(1).GetComponent<PlayerPhaseManager>(), second = Player(2).GetComponent<PlayerPhaseManager>();

			// Player2 reports while Player1 is acting, so the report is dropped and Player2 stays
			// in none.
			levelPhaseManager.OnPlayerTurnComplete(second);
			Run("wait 0.1");
			Assert.Equal(PlayerPhaseManager.PlayerPhase.none, second.currentPhase);

			levelPhaseManager.OnPlayerTurnComplete(first);
			// The repeated report does not move Player2 past draw.
			levelPhaseManager.OnPlayerTurnComplete(first);
			Run("wait 0.1");
			Assert.Equal(PlayerPhaseManager.PlayerPhase.draw, second.currentPhase);
			Assert.Equal(LevelPhaseManager.Phase.playerPhase, levelPhaseManager.currentPhase);
		}

		[Fact]
		public void PlayerPhaseManagerIgnoresAnActionOutsideTheActionPhase()
		{
			Start("wait 3");
			PlayerPhaseManager playerPhaseManager = Player(1).GetComponent<PlayerPhaseManager>();
			Assert.Equal(PlayerPhaseManager.PlayerPhase.draw, playerPhaseManager.currentPhase);

			// Called during draw, the action changes nothing.
			playerPhaseManager.OnActionTaken();
			Run("wait 0.1");
			Assert.Equal(PlayerPhaseManager.PlayerPhase.draw, playerPhaseManager.currentPhase);
		}

		[Fact]
		public void DrawPileGivesFewerCardsOnlyWhenBothPilesAreEmpty()
		{
			Start("wait 2");
			CardSet drawPile = DrawPileSet;
			// Three cards move to the discard pile, so meeting a request for 25 empties it back
			// into the draw pile, and a later request for 5 gets the single card left.
			Find<Deck>("Deck").DiscardCards(drawPile.OnRequestCards(3));

			Assert.Equal(25, drawPile.OnRequestCards(25).Count);
			Assert.Empty(DiscardPile);
			Assert.Single(drawPile.OnRequestCards(5));
		}

		[Fact]
		public void CountdownShowsTheSameDigitEveryFourRounds()
		{
			Start("wait 2");
			// Round 6 shows the same digit as round 2, and no other digit.
			Find<UI>("UI").NewRound(6);
			Run("wait 0.3");
			Assert.True(Shown("Digit2"));
			Assert.False(Shown("Digit1") || Shown("Digit3") || Shown("Digit4"));
		}
	}
}
