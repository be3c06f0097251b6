/*
 * Plays FreeCell positions by simulated presses and checks the table, the cursor and the menus the
 * presses open. The constructor turns automatic moves off so that only presses move cards; the
 * tests on automatic moves switch them back on. Most tests set a position with Arrange, point the
 * cursor with GoToPile, GoToCell or GoToFoundation, and press. They then Wait so a moving card
 * lands before the piles, cells or foundations are read.
 */
using System;
using System.Linq;
using Xunit;

namespace PrineRen.Tests
{
    public class GameplayTests : GameTest
    {
        public GameplayTests(GameFixture Fixture) : base(Fixture)
        {
            Globals.Options.AutomaticMovesEnabled = false;
        }

        /// <summary>
        /// Returns the cursor position as one tuple, so a single Assert.Equal checks both the row
        /// and the slot.
        /// </summary>
        static (ECardLocation, int) At()
        {
            return (Cursor.Location, Cursor.LocationIndex);
        }

        [Fact]
        public void NewGameDealsTheCardsAndAsksFirstDuringAGame()
        {
            // A on the first main-menu item starts a deal; no frame of the deal may leave a
            // finished moving card in ListOfMovingCards.
            Press(A);
            Assert.Equal(ECurrentMenu.None, Globals.Menu.CurrentMenu);
            for (int Frames = 0; Frames < 1000 && Gameplay.GameplayState != EGameplayState.Playing; Frames++)
            {
                Frame(None);
                Assert.DoesNotContain(Gameplay.ListOfMovingCards, Moving => Moving.Finished);
            }
            Assert.Equal(EGameplayState.Playing, Gameplay.GameplayState);
            // The eight piles take all 52 cards: four piles of 7 and four of 6 make 28 + 24 = 52,
            // and 52 distinct names mean no card was dealt twice.
            Assert.Equal(new[] { 7, 7, 7, 7, 6, 6, 6, 6 }, Gameplay.Piles.Select(Pile => Pile.Count));
            Assert.Equal(52, Gameplay.Piles.SelectMany(Pile => Pile).Select(Card => Card.Suit + "" + Card.Number).Distinct().Count());
            Assert.Empty(Gameplay.Stock);

            // During a game the menu opens on Continue Game, so Down, A reaches the second item,
            // which asks first. B returns to the main menu and the game goes on, while Down, A, A
            // accepts and starts a new deal.
            Press(Start, Down, A);
            Assert.Equal(ECurrentMenu.NewGameConfirmation, Globals.Menu.CurrentMenu);
            Press(B);
            Assert.Equal(ECurrentMenu.Main, Globals.Menu.CurrentMenu);
            Assert.Equal(EGameplayState.Playing, Gameplay.GameplayState);
            Press(Down, A, A);
            Assert.Equal(ECurrentMenu.None, Globals.Menu.CurrentMenu);
            Assert.Equal(EGameplayState.PopulatingPiles, Gameplay.GameplayState);
        }

        [Fact]
        public void TheCursorWrapsLeftAndRightAndSwitchesRowsUpAndDown()
        {
            Arrange();
            Cursor.GoToPile(0);
            // With empty piles, Left from pile 0 wraps to pile 7, and in the top row Left from
            // cell 0 wraps to foundation 3, so each row loops round.
            Press(Left);
            Assert.Equal((ECardLocation.Pile, 7), At());
            Press(Right);
            Assert.Equal((ECardLocation.Pile, 0), At());
            Press(Up);
            Assert.Equal((ECardLocation.Cell, 0), At());
            Press(Left);
            Assert.Equal((ECardLocation.Foundation, 3), At());
            Press(Right);
            Assert.Equal((ECardLocation.Cell, 0), At());
            Press(Down);
            Assert.Equal((ECardLocation.Pile, 0), At());
            Cursor.GoToPile(5);
            // Down from the piles wraps to the top row; here pile 5 leads to foundation 1.
            Press(Down);
            Assert.Equal((ECardLocation.Foundation, 1), At());

            // A cursor move sets the angle back, so after the two frames of a press it holds one
            // step of AnimationAngleVelocity, however far it had turned before.
            Cursor.AnimationAngle = 3;
            Press(Right);
            Assert.Equal(Constants.AnimationAngleVelocity, Cursor.AnimationAngle, 6);
        }

        [Fact]
        public void ASelectsTheMovableRunAndBOrASecondTimeDeselects()
        {
            // In "D5 S9 H8" only S9 H8 descend in alternating colours, so A takes just those two;
            // A a second time on the same pile deselects.
            Arrange("S13 H12 C11", "D5 S9 H8");
            Cursor.GoToPile(1);
            Press(A);
            Assert.Equal("S9 H8", Names(Gameplay.SelectedCards));
            Press(B);
            Assert.Empty(Gameplay.SelectedCards);
            Press(A, A);
            Assert.Empty(Gameplay.SelectedCards);

            Cursor.GoToPile(0);
            Press(A);
            Assert.Equal("S13 H12 C11", Names(Gameplay.SelectedCards));
            Cursor.GoToPile(1);
            // H8 can't take S13, so A here leaves the selection as it was.
            Press(A);
            Assert.Equal("S13 H12 C11", Names(Gameplay.SelectedCards));
            Press(B);

            // An empty cell gives nothing to select, and A on an empty pile with nothing selected
            // selects nothing.
            Cursor.GoToCell(0);
            Press(A);
            Cursor.GoToPile(2);
            Press(A);
            Assert.Empty(Gameplay.SelectedCards);
        }

        [Fact]
        public void AMovesTheSelectedCardsToACellAFoundationOrAPile()
        {
            // In turn the test moves H8 to a cell, then H1 and H2 to a foundation, then D10 onto
            // C11, and finally has a C2 move refused.
            Arrange("S13 H12 C11", "D5 S9 H8", "C2 H1", "D10 H2");
            Cursor.GoToPile(1);
            Press(A);
            Cursor.GoToCell(0);
            Press(A);
            Wait();
            Assert.Equal("H8 - - -", Names(Gameplay.Cells));
            Assert.Equal("D5 S9", Names(Gameplay.Piles[1]));

            Cursor.GoToPile(2);
            Press(A);
            Cursor.GoToFoundation(0);
            Press(A);
            Wait();
            Cursor.GoToPile(3);
            Press(A);
            Cursor.GoToFoundation(0);
            Press(A);
            Wait();
            Assert.Equal("H1 H2", Names(Gameplay.Foundations[0]));

            Cursor.GoToPile(3);
            Press(A);
            Cursor.GoToPile(0);
            Press(A);
            Wait();
            Assert.Equal("S13 H12 C11 D10", Names(Gameplay.Piles[0]));

            // C2 can't start a foundation, so it stays in pile 2; the A on pile 1 after that
            // leaves every card where it was.
            Cursor.GoToPile(2);
            Press(A);
            Cursor.GoToFoundation(1);
            Press(A);
            Cursor.GoToPile(1);
            Press(A);
            Wait();
            Assert.Equal("C2", Names(Gameplay.Piles[2]));
            Assert.Empty(Gameplay.Foundations[1]);
            Assert.Equal("D5 S9", Names(Gameplay.Piles[1]));
        }

        [Fact]
        public void ARunLongerThanTheEmptyPlacesAllowOpensNotEnoughEmptyPlaces()
        {
            // All eight piles hold a card and all four cells are full, so only one card may move
            // at once, while S9 H8 onto D10 needs two.
            Arrange("C13", "S9 H8", "D10", "S12", "C4", "S6", "C7", "S1");
            Gameplay.Cells[0] = Card("D13");
            Gameplay.Cells[1] = Card("H13");
            Gameplay.Cells[2] = Card("D12");
            Gameplay.Cells[3] = Card("H11");
            Cursor.GoToPile(1);
            Press(A);
            Cursor.GoToPile(2);
            Press(A);
            Assert.Equal(ECurrentMenu.NotEnoughEmptyPlaces, Globals.Menu.CurrentMenu);
            Assert.Equal("This move requires moving 2 cards.", Private<string>(Globals.Menu, "NotEnoughEmptyPlacesMenuText1"));
            Assert.Equal("You only have enough empty cells and empty piles to move 1.", Private<string>(Globals.Menu, "NotEnoughEmptyPlacesMenuText2"));
            // A closes the message but keeps the selection; with cell 0 freed, the same A on pile
            // 2 moves both cards.
            Press(A);
            Assert.Equal(ECurrentMenu.None, Globals.Menu.CurrentMenu);

            Gameplay.Cells[0] = null;
            Press(A);
            Wait();
            Assert.Equal("D10 S9 H8", Names(Gameplay.Piles[2]));
        }

        [Fact]
        public void ARunOntoAnEmptyPileAsksWhetherToMoveOnlyOneCard()
        {
            Arrange("S13 H12 C11");
            Cursor.GoToPile(0);
            Press(A);
            Cursor.GoToPile(1);
            Press(A);
            // The menu offers both moves, and Down, A picks the second, so only C11 goes to the
            // empty pile.
            Assert.Equal(ECurrentMenu.AskIfMoveOnlyOne, Globals.Menu.CurrentMenu);
            Assert.Equal(new[] { "Move Pile", "Move One Card" }, GameFixture.MenuTexts());
            Press(Down, A);
            Wait();
            Assert.Equal("C11", Names(Gameplay.Piles[1]));

            Cursor.GoToPile(0);
            Press(A);
            Cursor.GoToPile(2);
            // The second A picks Move Pile, so S13 and H12 both go and pile 0 is left empty.
            Press(A, A);
            Wait();
            Assert.Empty(Gameplay.Piles[0]);
            Assert.Equal("S13 H12", Names(Gameplay.Piles[2]));
        }

        [Fact]
        public void XMovesATopCardToAFreeCellAndYToItsFoundation()
        {
            Arrange("D5 S9 H8", "C2 H1");
            Gameplay.Cells[1] = Card("H2");
            Cursor.GoToPile(0);
            // X puts the top card in the first free cell, skipping a full one: H8 goes to cell 0,
            // then S9 passes H2 and lands in cell 2.
            Press(X, X);
            Wait();
            Assert.Equal("H8 H2 S9 -", Names(Gameplay.Cells));
            Cursor.GoToPile(1);
            Press(Y);
            Wait();
            Cursor.GoToCell(1);
            Press(Y);
            Wait();
            Assert.Equal("H1 H2", Names(Gameplay.Foundations[0]));

            // No press from here has anything it may do: Y with H8, Y with C2 while no club ace is
            // out, X from a cell, X and Y on an empty pile, and X with all cells full. The asserts
            // check that nothing moved.
            Cursor.GoToCell(0);
            Press(Y, X);
            Cursor.GoToPile(1);
            Press(Y);
            Cursor.GoToPile(2);
            Press(X, Y);
            Gameplay.Cells[1] = Card("S3");
            Gameplay.Cells[3] = Card("S4");
            Cursor.GoToPile(0);
            Press(X);
            Wait();
            Assert.Equal("H8 S3 S9 S4", Names(Gameplay.Cells));
            Assert.Equal("D5", Names(Gameplay.Piles[0]));
            Assert.Equal("C2", Names(Gameplay.Piles[1]));
        }

        [Fact]
        public void BackUndoesTheLastMoveOnce()
        {
            // Two moves to cells, then two Backs: only the S9 move is undone, and the second Back
            // changes nothing.
            Arrange("D5 S9 H8");
            Cursor.GoToPile(0);
            Press(X);
            Wait();
            Press(X);
            Wait();
            Press(Back);
            Assert.Equal("D5 S9", Names(Gameplay.Piles[0]));
            Assert.Equal("H8 - - -", Names(Gameplay.Cells));
            Press(Back);
            Assert.Equal("D5 S9", Names(Gameplay.Piles[0]));
            Assert.Equal("H8 - - -", Names(Gameplay.Cells));
        }

        [Fact]
        public void AShoulderShowsTheAcesFor30Frames()
        {
            Arrange("H1 S5");
            // Shoulder is down for one frame only. The count starts at ShowAcesMinFrames and falls
            // by one each frame, so it is 1 after ShowAcesMinFrames - 1 empty frames and 0 after
            // one more.
            Frame(Shoulder);
            Wait(Constants.ShowAcesMinFrames - 1);
            Assert.Equal(1, Gameplay.ShowAcesFrames);
            Frame(None);
            Assert.Equal(0, Gameplay.ShowAcesFrames);
        }

        [Fact]
        public void ACardNoOtherCardNeedsGoesToItsFoundationByItselfWithTheOptionOn()
        {
            Arrange("C13 H3", "S12 C2", "D4 S8");
            Foundation(0, "H", 2);
            // H3 could go up onto H1 H2, but with the option off it stays.
            Wait();
            Assert.Equal("C13 H3", Names(Gameplay.Piles[0]));

            Globals.Options.AutomaticMovesEnabled = true;
            // With the option on H3 still stays, since C2 at the top of pile 1 could be placed on
            // it. Removing C2 lets H3 go up by itself, and the game stays in Playing because cards
            // remain.
            Wait();
            Assert.Equal("C13 H3", Names(Gameplay.Piles[0]));
            Gameplay.Piles[1].RemoveAt(1);
            Wait();
            Assert.Equal("H1 H2 H3", Names(Gameplay.Foundations[0]));
            Assert.Equal(EGameplayState.Playing, Gameplay.GameplayState);
        }

        [Fact]
        public void PilesInOrderAreCompletedByThemselves()
        {
            // Every pile is in order and each foundation is at its jack, so the eight cards left
            // can all go up. One frame switches to Completing, and the wait lets the cards land
            // and the Congratulations menu open.
            Arrange("C13 D12", "H13 S12", "S13 H12", "D13 C12");
            Foundation(0, "C", 11);
            Foundation(1, "D", 11);
            Foundation(2, "H", 11);
            Foundation(3, "S", 11);
            Globals.Options.AutomaticMovesEnabled = true;
            Frame(None);
            Assert.Equal(EGameplayState.Completing, Gameplay.GameplayState);
            Wait(10 * 60);
            Assert.Equal(0, Gameplay.CountCardsLeft());
            Assert.Equal(ECurrentMenu.Congratulations, Globals.Menu.CurrentMenu);
        }

        [Fact]
        public void WithNoMoveLeftANoMovesMenuUndoesOrEndsTheGame()
        {
            // With S13 in cell 3, every top card is black, so none fits on another; the cells are
            // full and no ace is out. No move is left, and NoMoves opens.
            Arrange("S2", "S4", "S6", "S8", "S10", "C11", "S12", "C3 S13");
            Gameplay.Cells[0] = Card("C5");
            Gameplay.Cells[1] = Card("C7");
            Gameplay.Cells[2] = Card("C9");
            Cursor.GoToPile(7);
            Press(X);
            Wait();
            Assert.Equal(ECurrentMenu.NoMoves, Globals.Menu.CurrentMenu);
            // In NoMoves, A undoes the last move and puts S13 back, while X ends the game and
            // returns to the main menu.
            Press(A);
            Assert.Equal(ECurrentMenu.None, Globals.Menu.CurrentMenu);
            Assert.Equal("C3 S13", Names(Gameplay.Piles[7]));
            Assert.Null(Gameplay.Cells[3]);

            Press(X);
            Wait();
            Assert.Equal(ECurrentMenu.NoMoves, Globals.Menu.CurrentMenu);
            Press(X);
            Assert.Equal(ECurrentMenu.Main, Globals.Menu.CurrentMenu);
            Assert.Equal(EGameplayState.NoGame, Gameplay.GameplayState);
        }

        [Fact]
        public void TheScoreboardCountsTheCardsLeftAndTheTimePlayed()
        {
            Arrange("S13");
            Foundation(0, "H", 5);
            // The cards left are those not on a foundation: 52 - 5 = 47, though only S13 is on the
            // table.
            Assert.Equal(47, Gameplay.CountCardsLeft());
            Wait(Fixture.Game.FramesPerSecond);
            Assert.Equal("0:00:01", Gameplay.GetTimeStringFromFrames(Gameplay.TimeFrames));
            // The clock stops while the main menu is open, and not even the frame Start is pressed
            // in counts, so TimeFrames stays at exactly one second.
            Press(Start);
            Wait();
            Assert.Equal(Fixture.Game.FramesPerSecond, Gameplay.TimeFrames);
            // 3725 seconds are 1 hour, 2 minutes and 5 seconds: 3600 + 120 + 5.
            Assert.Equal("1:02:05", Gameplay.GetTimeStringFromFrames(3725 * Fixture.Game.FramesPerSecond));
        }

        [Fact]
        public void StartDuringAGameOpensTheMainMenuAndContinueBOrStartGoBack()
        {
            Arrange("S13");
            // Start opens the main menu on Continue Game; A, B and Start each close it again.
            Press(Start);
            Assert.Equal(ECurrentMenu.Main, Globals.Menu.CurrentMenu);
            Assert.Equal("Continue Game", GameFixture.MenuTexts()[0]);
            Press(A);
            Assert.Equal(ECurrentMenu.None, Globals.Menu.CurrentMenu);
            Press(Start, B);
            Assert.Equal(ECurrentMenu.None, Globals.Menu.CurrentMenu);
            Press(Start, Start);
            Assert.Equal(ECurrentMenu.None, Globals.Menu.CurrentMenu);

            // A lost controller opens the main menu on the next frame; the flag is static, so it
            // is set back for later tests.
            Input.LastUsedPlayerIndexIsConnected = false;
            Frame(None);
            Input.LastUsedPlayerIndexIsConnected = true;
            Assert.Equal(ECurrentMenu.Main, Globals.Menu.CurrentMenu);
        }
    }
}
