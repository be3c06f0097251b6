/*
 * Gives every test class a common start and a way to play frames by hand. The constructor puts
 * back the trial, resets gameplay and rebuilds the main menu, because the fixture's game and these
 * statics are shared by all tests. Frame moves the current pressed state into the previous one,
 * then runs Gameplay.Update before Globals.Menu.Update; Press and Wait are built on it. Arrange
 * and Foundation lay out cards by name through Card, and Names turns them back into text for
 * asserts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework.GamerServices;
using Xunit;

namespace PrineRen.Tests
{
    // Each test starts where MyGame.Initialize leaves the game, on the unpaid trial, and drives it the way a
    // frame does: Input's pressed states are set, then Gameplay.Update and Globals.Menu.Update run.
    [Collection("Game")]
    public abstract class GameTest
    {
        /// <summary>
        /// Each state sets every flag its key would set, for play and for menus alike; Y and
        /// Shoulder set no menu flag, so menus don't react to them.
        /// </summary>
        protected static readonly SInputState None = new SInputState();
        protected static readonly SInputState A = new SInputState { SelectCard = true, MenuA = true, MenuAOrStart = true, AnyMenuPressed = true };
        protected static readonly SInputState B = new SInputState { DeselectCard = true, MenuB = true, MenuBOrBack = true, AnyMenuPressed = true };
        protected static readonly SInputState X = new SInputState { MoveToCell = true, MenuX = true, AnyMenuPressed = true };
        protected static readonly SInputState Y = new SInputState { MoveToFoundation = true };
        protected static readonly SInputState Start = new SInputState { MenuStart = true, MenuAOrStart = true, AnyMenuPressed = true };
        protected static readonly SInputState Back = new SInputState { Undo = true, MenuBack = true, MenuBOrBack = true, AnyMenuPressed = true };
        protected static readonly SInputState Shoulder = new SInputState { ShowAces = true };
        protected static readonly SInputState Up = new SInputState { Up = true, MenuUp = true, AnyMenuPressed = true };
        protected static readonly SInputState Down = new SInputState { Down = true, MenuDown = true, AnyMenuPressed = true };
        protected static readonly SInputState Left = new SInputState { Left = true, MenuLeft = true, AnyMenuPressed = true };
        protected static readonly SInputState Right = new SInputState { Right = true, MenuRight = true, AnyMenuPressed = true };

        protected readonly GameFixture Fixture;

        protected GameTest(GameFixture Fixture)
        {
            this.Fixture = Fixture;
            Guide.IsTrialMode = true;
            // Globals.Options is not reset here, so a test that depends on an option sets it
            // itself.
            Gameplay.Initialize();
            Globals.Menu = new CGameMenu();
            Globals.Menu.LoadMainMenu();
            // Both states start empty so the first Frame sees no press left over from an earlier
            // test.
            Input.PressedState = Input.PreviousPressedState = None;
        }

        protected static void Frame(SInputState Pressed)
        {
            Input.PreviousPressedState = Input.PressedState;
            Input.PressedState = Pressed;
            Gameplay.Update();
            Globals.Menu.Update();
        }

        protected static void Press(params SInputState[] Buttons)
        {
            foreach (SInputState Button in Buttons)
            {
                // The empty frame after each button keeps two equal presses in a row, as in
                // Press(A, A), apart.
                Frame(Button);
                Frame(None);
            }
        }

        protected static void Wait(int Frames = 2 * 60)
        {
            for (int I = 0; I < Frames; I++)
                Frame(None);
        }

        internal static CGameCard Card(string Name)
        {
            // A name is the suit's enum name then the number, as "H12"; Single throws if no card
            // or several cards match, and the card returned is a clone, not the entry in
            // OriginalCards.
            return Gameplay.OriginalCards.Single(Card => Card.Suit.ToString() + Card.Number == Name).Clone();
        }

        internal static string Names(IEnumerable<CGameCard> Cards)
        {
            // An empty slot shows as "-", so four cells holding one card read "H8 - - -".
            return string.Join(" ", Cards.Select(Card => Card == null ? "-" : Card.Suit.ToString() + Card.Number));
        }

        // A game in Playing with the piles given (cards named as "H12", bottom first) and empty cells and foundations.
        protected static void Arrange(params string[] Piles)
        {
            Gameplay.StartNewGame();
            // With the Stock empty there is nothing left to deal, and a pile past the end of
            // Piles, or one given as "", stays empty.
            Gameplay.Stock.Clear();
            for (int Pile = 0; Pile < Piles.Length; Pile++)
                foreach (string Name in Piles[Pile].Split(' ', StringSplitOptions.RemoveEmptyEntries))
                    Gameplay.Piles[Pile].Add(Card(Name));
            // Playing is set directly, skipping the deal, and the menu is turned off so presses
            // reach the table.
            Gameplay.GameplayState = EGameplayState.Playing;
            Globals.Menu.DisableMenu();
        }

        protected static void Foundation(int Index, string Suit, int UpTo)
        {
            for (int Number = 1; Number <= UpTo; Number++)
                Gameplay.Foundations[Index].Add(Card(Suit + Number));
        }

        protected static T Private<T>(object Instance, string Field)
        {
            return (T)Instance.GetType().GetField(Field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Instance);
        }
    }
}
