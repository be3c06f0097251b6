/*
 * Runs a solitaire game with eight piles, four cells and four foundations, and keeps the whole
 * board in static fields that every method reads and writes. A new game shuffles clones of
 * OriginalCards into Stock. While GameplayState is PopulatingPiles, each Update deals the top of
 * the Stock onto the piles as animated CMovingCards, and once nothing is in flight the state
 * becomes Playing. In Playing, input moves the Cursor, selects runs and starts moves through
 * CheckAndPerformMovement, MoveToCell or MoveToFoundation, which all end in StartMovement; it
 * saves a one-level undo, takes the cards off their source and queues a CMovingCards for the
 * destination. A destination with an unfinished move counts as locked, and optional automatic
 * moves send cards to the foundations until CheckGameCompleted sees four full foundations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Input;

namespace PrineRen
{
    static class Gameplay
    {
        /// <summary>
        /// One shared generator for every shuffle, so games started in quick succession still get
        /// different orders.
        /// </summary>
        private static Random RandomGenerator = new Random();

        /// <summary>
        /// How many trailing characters of a TimeSpan string are shown. "01:02:05" keeps "1:02:05",
        /// which is one hour digit, then minutes and seconds.
        /// </summary>
        private const int numberOfCharactersInTime = 7;


        // The state of the gameplay (used for the popullate animation, empty screen when nogame, etc)
        public static EGameplayState GameplayState;

        // List of cards (just the ten of spades, ten of hearts, ten of diamonds and so on)
        public static List<CGameCard> OriginalCards; // Used to create a new one when playing again

        // List of cards selected
        public static List<CGameCard> SelectedCards;
        // Group of stock cards on the right, randomized
        public static List<CGameCard> Stock;
        // Group of cell cards on the top left corner
        public static CGameCard[] Cells;
        /// <summary>
        /// Snapshot of Cells taken by CreateUndo. It holds clones, so later changes to the live
        /// cards don't alter it.
        /// </summary>
        public static CGameCard[] UndoCells;
        // Group of foundation cards on the top right corner
        public static List<CGameCard>[] Foundations;
        /// <summary>
        /// Snapshot of Foundations, indexed the same way, refilled with clones on each CreateUndo.
        /// </summary>
        public static List<CGameCard>[] UndoFoundations;
        // Group of pile cards on the bottom
        public static List<CGameCard>[] Piles;
        /// <summary>
        /// Snapshot of Piles, indexed the same way; Stock is not part of the undo snapshot.
        /// </summary>
        public static List<CGameCard>[] UndoPiles;

        // List of cards list that are being moved, when complete, the destination is set
        public static List<CMovingCards> ListOfMovingCards;

        // Number of cards in stock when game started (-1 when not started)
        public static int CardsInStockAtTheBeginning;

        // Elapsed time in frames
        public static int TimeFrames;
        // Counter to show the aces
        public static int ShowAcesFrames;

        // Boolean to specify if the last move can be undone
        public static bool IsUndoPossible;

        // Specify the current card index for the populating pile part
        public static int PopulatingPilesCardIndex;
        // Counter to know when a card must be populated by pile
        public static int PopulatingPilesCounter;
        /// <summary>
        /// Frames between two dealing rounds. It starts at 50 and shrinks by 2 after each round, so
        /// the deal speeds up as it goes.
        /// </summary>
        public static int PopulatingPilesCounterInterval;

        // Trial movements counter
        public static int TrialMovements;

        // Automoving counter
        public static int AutomovingCounter;

        // Wait to repeat counter (for cursor movement)
        public static int WaitToRepeatCounter;

        /// <summary>
        /// With NoGame, Draw renders nothing until StartNewGame is called.
        /// </summary>
        public static void Initialize()
        {
            GameplayState = EGameplayState.NoGame;
        }

        /// <summary>
        /// The board arrays must exist before InitializeUndo, because it sizes the undo arrays from
        /// Cells, Foundations and Piles. Setting GameplayState to PopulatingPiles last hands
        /// control to UpdatePopulatingPiles on the next Update.
        /// </summary>
        public static void StartNewGame()
        {
            // Never forget to clear variables first!

            CreateRandomCardStock();
            // Piles start empty. They are filled by the animated deal, not here.
            CreateCardPiles();
            CreateCardCellsAndCardFoundations();
            TrialMovements = 0;
            TimeFrames = 0;
            ShowAcesFrames = 0;
            // -1 marks that dealing hasn't finished. UpdatePopulatingPiles sets the real Stock
            // count when the deal ends.
            CardsInStockAtTheBeginning = -1;
            SelectedCards = new List<CGameCard>();
            ListOfMovingCards = new List<CMovingCards>();
            InitializeUndo();

            // The cursor starts on pile index 3 for every new game.
            Cursor.GoToPile(3);

            PopulatingPilesCardIndex = 0;
            PopulatingPilesCounter = 0;
            PopulatingPilesCounterInterval = 50;
            GameplayState = EGameplayState.PopulatingPiles;

            // GC.Collect forces a full garbage collection now, during the deal, and not in the
            // middle of play.
            GC.Collect(); // Collect the uneccesary loaded images from Stock, Piles, etc, to memory (for systems with low memory)
            // Resets the game's elapsed-time tracking, so time spent setting up the deal is not
            // seen as a long frame to catch up on.
            Globals.GameInstance.ResetElapsedTime();
        }

        /// <summary>
        /// Builds a shuffled deck. Each pass picks a random remaining card and removes it, so every
        /// card appears exactly once. Random.Next(n) is uniform over 0..n-1, so every order is
        /// equally likely.
        /// </summary>
        public static void CreateRandomCardStock()
        {
            // Create a new instance of the cards
            List<CGameCard> TempListOfCards = new List<CGameCard>();
            foreach (CGameCard card in OriginalCards) {
                // Cloning keeps OriginalCards untouched, so the next game can build a fresh deck
                // from it.
                TempListOfCards.Add(card.Clone()); // Using Clone for a new instance
            }

            // Move all the cards in a random way to the Stock
            Stock = new List<CGameCard>();
            int i;
            // Runs exactly OriginalCards.Count times, which empties TempListOfCards by the end.
            for (i = 0; i < OriginalCards.Count; i++) {
                int index = RandomGenerator.Next(TempListOfCards.Count);
                Stock.Add(TempListOfCards[index]);
                TempListOfCards.RemoveAt(index);
            }
        }

        /// <summary>
        /// Each game gets new list objects, so references to the old piles (for example inside
        /// moving cards) no longer touch the board.
        /// </summary>
        public static void CreateCardPiles()
        {
            // Create 8 lists of Cards(Pile)
            Piles = new List<CGameCard>[8];
            for (int i = 0; i <= Piles.GetUpperBound(0); i++) {
                Piles[i] = new List<CGameCard>();
            }
        }

        /// <summary>
        /// A cell holds at most one card, so cells are a plain array where null means empty.
        /// Foundations are lists that grow from ace upward.
        /// </summary>
        private static void CreateCardCellsAndCardFoundations()
        {
            // Create 4 lists of Cards (Foundations)
            Foundations = new List<CGameCard>[4];
            for (int i = 0; i <= Foundations.GetUpperBound(0); i++) {
                Foundations[i] = new List<CGameCard>();
            }

            // Create 4 cards (Cells)
            Cells = new CGameCard[4];
            for (int i = 0; i <= Cells.GetUpperBound(0); i++) {
                Cells[i] = null;
            }
        }

        /// <summary>
        /// Piles sit in evenly spaced columns: pile i starts i card-widths plus i separations right
        /// of PilesX.
        /// </summary>
        public static int GetPileX(int pileIndex)
        {
            return Constants.PilesX + pileIndex * (Constants.CardWidth + Constants.PileSeparation);
        }

        /// <summary>
        /// Foundation i shares the column of pile i+4 and is then pushed right by 10 pixels per
        /// remaining foundation. For example the first foundation moves LastFoundationIndex*10
        /// right and the last one not at all.
        /// </summary>
        public static int GetFoundationX(int foundationIndex)
        {
            return GetPileX(foundationIndex + 4) + (Constants.LastFoundationIndex - foundationIndex) * 10;
        }

        /// <summary>
        /// Cell i shares the column of pile i, pulled left by 10 pixels per index, so cell 2 sits
        /// 20 pixels left of pile 2.
        /// </summary>
        public static int GetCellX(int cellIndex)
        {
            return GetPileX(cellIndex) - cellIndex * 10;
        }

        /// <summary>
        /// Works out to PilesY + cardIndex * CardSeparation; the pile index does not change the
        /// result. For cardIndex 0 or -1 (an empty pile, via GetLastCardInPileY) no separation is
        /// added and PilesY is returned.
        /// </summary>
        public static int GetCardInPileY(int pileIndex, int cardIndex)
        {
            int y = Constants.PilesY;
            int i;
            for (i = 0; i <= cardIndex; i++) {
                if (i > 0) {
                    y += Constants.CardSeparation;
                }
            }
            return y;
        }

        /// <summary>
        /// For an empty pile Count-1 is -1, which still gives PilesY, so the cursor has a position
        /// under an empty pile.
        /// </summary>
        private static int GetLastCardInPileY(int pileIndex)
        {
            return GetCardInPileY(pileIndex, Piles[pileIndex].Count - 1);
        }

        /// <summary>
        /// A location is locked while any unfinished move targets it. Callers use this to stop two
        /// moves from claiming the same cell, pile or foundation before the first lands.
        /// </summary>
        private static bool IsLocked(ECardLocation location, int locationIndex)
        {
            foreach (CMovingCards movingCards in ListOfMovingCards) {
                if (movingCards.Finished == false && movingCards.DestinationLocation == location && movingCards.DestinationIndex == locationIndex)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// The cursor is hidden while a menu is open and in every state except Playing.
        /// </summary>
        private static void DrawCursor(SpriteBatch mySpriteBatch)
        {
            if (Globals.Menu.CurrentMenu != ECurrentMenu.None ||
                GameplayState != EGameplayState.Playing)
                return;

            // Starts off-screen, so a cursor location outside the three handled cases draws
            // nothing visible.
            int x = -1000;
            float y = -1000;

            switch (Cursor.Location) {
            case ECardLocation.Cell:
                x = GetCellX(Cursor.LocationIndex) + (Constants.CardWidth - Textures.Cursor.Width) / 2;
                y = 122;
                break;

            case ECardLocation.Foundation:
                x = GetFoundationX(Cursor.LocationIndex) + (Constants.CardWidth - Textures.Cursor.Width) / 2;
                y = 122;
                break;

            case ECardLocation.Pile:
                x = GetPileX(Cursor.LocationIndex) + (Constants.CardWidth - Textures.Cursor.Width) / 2;
                // Places the cursor 62 pixels below the top edge of the pile's last card. That
                // keeps it below the visible end of the pile as the pile grows.
                y = GetLastCardInPileY(Cursor.LocationIndex) + 62;
                break;
            }

            // Bobs the cursor up and down by up to CursorAnimationRadius, following the sine of an
            // angle that Cursor.UpdateAnimation advances.
            if (Globals.Options.CursorAnimationEnabled) {
                y += (float)(Math.Sin(Cursor.AnimationAngle) * Constants.CursorAnimationRadius);
            }

            // Red tells the player that Cursor.ValidMovement is set for the current spot.
            var color = Cursor.ValidMovement ? new Color(255, 0, 0) : Color.White;
            mySpriteBatch.Draw(Textures.Cursor, new Vector2(x, y), color);
        }

        public static void DrawCard(SpriteBatch mySpriteBatch, CGameCard card, int x, int y)
        {
            DrawCard(mySpriteBatch, card, x, y, false);
        }

        /// <summary>
        /// Tints a card pink when it is the last card of the selection, which is the top card of
        /// the selected run. With transparent set, alpha 204 of 255 draws it at about 80% opacity.
        /// </summary>
        public static void DrawCard(SpriteBatch mySpriteBatch, CGameCard card, int x, int y, bool transparent)
        {
            var color = (card == SelectedCards.LastOrDefault()) ? new Color(255, 150, 150) : Color.White;
            if (transparent)
                color.A = 204; // 80%
            mySpriteBatch.Draw(card.Image, new Rectangle(x, y, Constants.CardWidth, Constants.CardHeight), color);
        }

        /// <summary>
        /// Draws each character centred in a fixed-width cell so changing digits don't make the
        /// text jitter. For a cell of 20 and a character measuring 12, the character is drawn 4
        /// pixels into its cell.
        /// </summary>
        public static void DrawStringMonospaced(SpriteBatch mySpriteBatch, SpriteFont font, string text, Vector2 position, int characterWidth, Color color)
        {
            for (int i = 0; i <= text.Length - 1; i++) {
                float characterActualWidth = font.MeasureString(text[i].ToString()).X;
                Vector2 newPosition = new Vector2(position.X + i * characterWidth + Convert.ToInt32((characterWidth - characterActualWidth) / 2.0f), position.Y);
                mySpriteBatch.DrawString(font, text[i].ToString(), newPosition, color);
            }
        }

        /// <summary>
        /// Turns frames into seconds with timeFrames / FramesPerSecond, then keeps the last seven
        /// characters of the TimeSpan text.
        /// </summary>
        public static string GetTimeStringFromFrames(int timeFrames)
        {
            var S = TimeSpan.FromSeconds(timeFrames / Globals.GameInstance.FramesPerSecond).ToString();
            S = S.Remove(0, S.Length - numberOfCharactersInTime);
            return S;
        }
            
        /// <summary>
        /// new TimeSpan(1, 2, 5) gives "01:02:05", trimmed to "1:02:05". With 10 hours or more,
        /// only the last hour digit is kept.
        /// </summary>
        public static string GetTimeStringFromHoursMinutesSeconds(int hours, int minutes, int seconds)
        {
            var S = new TimeSpan(hours, minutes, seconds).ToString();
            S = S.Remove(0, S.Length - numberOfCharactersInTime);
            return S;
        }

        /// <summary>
        /// Draws the cards-left count at the left and the elapsed time right-aligned to x = 955.
        /// Each label and value is drawn twice, first in black 3 pixels down-right as a shadow and
        /// then in white on top.
        /// </summary>
        private static void DrawScoreboard(SpriteBatch mySpriteBatch)
        {
            var back = new Color(Color.Black, 175);

            // The width of "0" is the cell width for the monospaced digits.
            int characterWidth = (int)Textures.ScoreboardSpriteFont.MeasureString("0").X; // Used in DrawStringMonospaced

            // The label width plus three spaces is where the number starts, which leaves a fixed
            // gap after the label.
            int cardsLeftLenght = (int)Textures.ScoreboardSpriteFont.MeasureString(Texts.Scoreboard_CardsLeft + "   ").X;
            int timeLenght = (int)Textures.ScoreboardSpriteFont.MeasureString(Texts.Scoreboard_Time + "   ").X;
            int height = (int)Textures.ScoreboardSpriteFont.MeasureString(Texts.Scoreboard_CardsLeft + Texts.Scoreboard_Time + "0").Y;

            string timeString = GetTimeStringFromFrames(TimeFrames);

            Vector2 cardsLeftPosition = new Vector2(Constants.ScoreboardX, 660 - height + 10);
            // Right-aligns the time: the label width and one cell per time character are
            // subtracted from 955, so the last digit ends near x = 955.
            Vector2 timePosition = new Vector2(955 - characterWidth * timeString.Length - timeLenght, cardsLeftPosition.Y);

            // Shadow
            Vector2 shadow_delta = new Vector2(3, 3);
            Color shadow_color = Color.Black;
            mySpriteBatch.DrawString(Textures.ScoreboardSpriteFont, Texts.Scoreboard_CardsLeft, cardsLeftPosition + shadow_delta, shadow_color);
            mySpriteBatch.DrawString(Textures.ScoreboardSpriteFont, Texts.Scoreboard_Time, timePosition + shadow_delta, shadow_color);
            DrawStringMonospaced(mySpriteBatch, Textures.ScoreboardSpriteFont, CountCardsLeft().ToString(), new Vector2(cardsLeftPosition.X + cardsLeftLenght, cardsLeftPosition.Y) + shadow_delta, characterWidth, shadow_color);
            DrawStringMonospaced(mySpriteBatch, Textures.ScoreboardSpriteFont, timeString, new Vector2(timePosition.X + timeLenght, timePosition.Y) + shadow_delta, characterWidth, shadow_color);

            // Text
            Color text_color = Color.White;
            mySpriteBatch.DrawString(Textures.ScoreboardSpriteFont, Texts.Scoreboard_CardsLeft, cardsLeftPosition, text_color);
            mySpriteBatch.DrawString(Textures.ScoreboardSpriteFont, Texts.Scoreboard_Time, timePosition, text_color);
            DrawStringMonospaced(mySpriteBatch, Textures.ScoreboardSpriteFont, CountCardsLeft().ToString(), new Vector2(cardsLeftPosition.X + cardsLeftLenght, cardsLeftPosition.Y), characterWidth, text_color);
            DrawStringMonospaced(mySpriteBatch, Textures.ScoreboardSpriteFont, timeString, new Vector2(timePosition.X + timeLenght, timePosition.Y), characterWidth, text_color);
        }

        /// <summary>
        /// Painter's order: stock, foundations, cells, then piles from the top card down. Later
        /// cards in a pile overlap earlier ones.
        /// </summary>
        private static void DrawCards(SpriteBatch mySpriteBatch)
        {
            // Only the Stock's last card is drawn, because during the deal cards are taken from
            // its end.
            if (Stock.Count > 0)
                DrawCard(mySpriteBatch, Stock.Last(), Constants.StockX, Constants.StockY); // Draw the last card

            int i;
            for (i = 0; i <= Constants.LastFoundationIndex; i++) {
                if (Foundations[i].Count > 0) {
                    // Only the top card of each foundation is visible, so only that one is drawn.
                    // An empty foundation shows the placeholder texture.
                    DrawCard(mySpriteBatch, Foundations[i][Foundations[i].Count - 1], GetFoundationX(i), Constants.FoundationsY); // Draw the last card
                } else {
                    mySpriteBatch.Draw(Textures.Foundation, new Rectangle(GetFoundationX(i), Constants.FoundationsY, Constants.CardWidth, Constants.CardHeight), Color.White);
                }
            }

            for (i = 0; i <= Constants.LastCellIndex; i++) {
                if (Cells[i] == null) {
                    // Empty cells reuse the foundation placeholder texture.
                    mySpriteBatch.Draw(Textures.Foundation, new Rectangle(GetCellX(i), Constants.CellsY, Constants.CardWidth, Constants.CardHeight), Color.White);
                } else {
                    DrawCard(mySpriteBatch, Cells[i], GetCellX(i), Constants.CellsY);
                }
            }

            {
                int j, ty, x;
                for (i = 0; i <= Constants.LastPileIndex; i++) {
                    var pile = Piles[i];
                    ty = Constants.PilesY;
                    x = GetPileX(i);
                    for (j = 0; j < pile.Count; j++) {
                        if (j > 0) {
                            ty += Constants.CardSeparation; // Card active height
                        }

                        // While ShowAcesFrames is running, aces are skipped in this pass so they
                        // can be drawn on top afterwards.
                        if (ShowAcesFrames <= 0 || pile[j].Number != Constants.FirstCardRank) {
                            DrawCard(mySpriteBatch, pile[j], x, ty);
                        }
                    }
                    // Second pass: each ace is drawn at its own slot, semi-transparent and above
                    // every card of its pile, so buried aces become visible.
                    if (ShowAcesFrames > 0) {
                        ty = Constants.PilesY;
                        for (j = 0; j < pile.Count; j++) {
                            if (j > 0) {
                                ty += Constants.CardSeparation;
                            }
                            if (pile[j].Number == Constants.FirstCardRank) {
                                DrawCard(mySpriteBatch, pile[j], x, ty, true);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Moving cards are drawn after the board so they pass over it. The scoreboard stays hidden
        /// during the deal.
        /// </summary>
        public static void Draw(SpriteBatch mySpriteBatch)
        {
            if (GameplayState != EGameplayState.NoGame) {
                DrawCards(mySpriteBatch);
                foreach (CMovingCards movingCards in ListOfMovingCards) {
                    movingCards.Draw(mySpriteBatch);
                }
                DrawCursor(mySpriteBatch);
                if (GameplayState != EGameplayState.PopulatingPiles) {
                    DrawScoreboard(mySpriteBatch);
                }
            }
        }

        /// <summary>
        /// True when every card from cardIndex to the top is face up, alternates colour and
        /// descends by one. For a pile ending red 9, black 8, red 7, index of the 9 gives true. The
        /// loop stops before the top card, so the top card alone is always movable.
        /// </summary>
        public static bool IsMovableCard(int pileIndex, int cardIndex)
        {
            List<CGameCard> pile = Piles[pileIndex];
            for (int i = cardIndex; i <= pile.Count - 2; i++) {
                if (pile[i].IsDownturned) {
                    return false;
                }
                if (pile[i].Color == pile[i + 1].Color) {
                    return false;
                }
                if (pile[i].Number != pile[i + 1].Number + 1) {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Builds a candidate selection under the cursor and then toggles it. With no current
        /// selection the candidate becomes the selection; if its last card matches the current one,
        /// the selection is cleared; anything else is invalid.
        /// </summary>
        public static void SelectCards()
        {
            List<CGameCard> selected = new List<CGameCard>();
            switch (Cursor.Location) {
            case ECardLocation.Cell:
                if (Cells[Cursor.LocationIndex] != null) {
                    selected.Add(Cells[Cursor.LocationIndex]);
                }
                break;

            case ECardLocation.Pile:
                // Scans from the bottom of the pile, so the first movable index gives the longest
                // movable run. On a non-empty pile at least the top card is found.
                List<CGameCard> pile = Piles[Cursor.LocationIndex];
                if (pile.Count > 0) {
                    for (int i = 0; i <= pile.Count - 1; i++) {
                        if (IsMovableCard(Cursor.LocationIndex, i)) {
                            selected.AddRange(pile.Skip(i));
                            break;
                        }
                    }
                }
                break;
            }

            // A cursor on a foundation or an empty spot leaves the candidate empty, and that is
            // always an invalid action.
            if (selected.Count == 0) {
                Sounds.PlayInvalidAction();
            } else if (SelectedCards.Count == 0) {
                SelectedCards = selected;
                Sounds.PlaySelectCard();
            } else if (SelectedCards.LastOrDefault() == selected.LastOrDefault()) {
                SelectedCards.Clear();
                Sounds.PlayDeselectCard();
            } else {
                Sounds.PlayInvalidAction();
            }
        }

        /// <summary>
        /// Counts free places a multi-card move can use. A cell or pile that is empty but already
        /// targeted by a move in flight is not counted, since it will be filled.
        /// </summary>
        public static int CountEmptyCellsAndPiles()
        {
            int count = 0;

            int i;
            for (i = 0; i <= Cells.GetUpperBound(0); i++) {
                if (Cells[i] == null && IsLocked(ECardLocation.Cell, i) == false)
                    count++;
            }
            for (i = 0; i <= Piles.GetUpperBound(0); i++) {
                if (Piles[i].Count == 0 && IsLocked(ECardLocation.Pile, i) == false)
                    count++;
            }

            return count;
        }

        /// <summary>
        /// Dry run: reports whether the current selection can go to the cursor location without
        /// moving anything.
        /// </summary>
        public static bool CheckMovement()
        {
            bool temp, ignore;
            int ignore2;
            return CheckAndPerformMovement(false, false, out temp, out ignore, out ignore2);
        }

        public static bool CheckMovement(out bool haveToAskIfMoveOnlyOne, out bool failForEmptyPlaces, out int failForEmptyPlacesCards)
        {
            return CheckAndPerformMovement(false, false, out haveToAskIfMoveOnlyOne, out failForEmptyPlaces, out failForEmptyPlacesCards);
        }

        /// <summary>
        /// Passing temp for both out arguments is allowed; the results are simply ignored.
        /// </summary>
        public static void PerformMovement()
        {
            bool temp;
            int ignore2;
            CheckAndPerformMovement(true, false, out temp, out temp, out ignore2);
        }

        public static void PerformMovement(bool moveonlyone)
        {
            bool temp;
            int ignore2;
            CheckAndPerformMovement(true, moveonlyone, out temp, out temp, out ignore2);
        }

        /// <summary>
        /// Decides which selected cards can go to the cursor location. When perform is true it
        /// starts the move. Returns false with nothing moved when there is no selection, the target
        /// is locked, or no card fits.
        /// </summary>
        public static bool CheckAndPerformMovement(bool perform, bool moveonlyone, out bool haveToAskIfMoveOnlyOne, out bool failForEmptyPlaces, out int failForEmptyPlacesCards)
        {
            haveToAskIfMoveOnlyOne = false;
            failForEmptyPlaces = false;
            failForEmptyPlacesCards = 0;
            if (SelectedCards.Count == 0) {
                return false;
            }

            if (IsLocked(Cursor.Location, Cursor.LocationIndex)) {
                return false;
            }

            List<CGameCard> toMove = new List<CGameCard>();

            switch (Cursor.Location) {
            // A cell takes only the top selected card, and only when the cell is empty.
            case ECardLocation.Cell:
                if (Cells[Cursor.LocationIndex] == null) {
                    toMove.Add(SelectedCards.Last());
                }
                break;

            // A foundation takes the top selected card only if it is an ace on an empty foundation
            // or the next rank of the same suit.
            case ECardLocation.Foundation:
                if (Foundations[Cursor.LocationIndex].Count == 0) {
                    if (SelectedCards.Last().Number == Constants.FirstCardRank) {
                        toMove.Add(SelectedCards.Last());
                    }
                } else {
                    var lastFoundation = Foundations[Cursor.LocationIndex].Last();
                    if (SelectedCards.Last().Number == lastFoundation.Number + 1 && SelectedCards.Last().Suit == lastFoundation.Suit) {
                        toMove.Add(SelectedCards.Last());
                    }
                }
                break;

            case ECardLocation.Pile:
                int emptyCellPile_Count = CountEmptyCellsAndPiles();
                int i;
                // Onto an empty pile, the number of cards that can move equals the free places
                // counted, and that count includes the target pile, which is empty and unlocked.
                // With 4 selected and 3 free, the last 3 cards move; when there are more free
                // places than cards, Skip with a negative count moves them all.
                if (Piles[Cursor.LocationIndex].Count == 0) {
                    i = emptyCellPile_Count;
                    // With several cards and more than one free place, the caller has to ask the
                    // player whether to move only the top card.
                    if (SelectedCards.Count > 1 && i > 1) {
                        haveToAskIfMoveOnlyOne = true;
                    }
                    if (moveonlyone) {
                        toMove.Add(SelectedCards.Last());
                    } else {
                        toMove.AddRange(SelectedCards.Skip(SelectedCards.Count - i));
                    }
                } else {
                    // Onto a non-empty pile, the target itself is not a free place, so capacity is
                    // free places plus one. With 2 free places, up to 3 cards may move.
                    i = emptyCellPile_Count + 1;
                    var lastCard = Piles[Cursor.LocationIndex].Last();
                    for (int j = 0; j <= SelectedCards.Count - 1; j++) {
                        // The selection is a descending run, so at most one card has the rank one
                        // below the target's top. The run from that card to the end is what moves.
                        if (SelectedCards[j].Number == lastCard.Number - 1 && SelectedCards[j].Color != lastCard.Color) {
                            toMove.AddRange(SelectedCards.Skip(j));
                        }
                    }
                    // When the fitting run is longer than the capacity, nothing moves. The caller
                    // gets the run length so it can tell the player how many places were needed.
                    if (toMove.Count > i) {
                        failForEmptyPlaces = true;
                        failForEmptyPlacesCards = toMove.Count();
                        toMove.Clear();
                    }
                }
                break;
            }

            if (toMove.Count == 0) {
                return false;
            }

            if (perform) {
                StartMovement(toMove, Cursor.Location, Cursor.LocationIndex);
            }

            return true;
        }

        /// <summary>
        /// Sends the top card of the pile under the cursor to the first empty, unlocked cell.
        /// Cursor locations other than a pile, or having no free cell, give the invalid sound.
        /// </summary>
        public static void MoveToCell()
        {
            CGameCard movingCard = null;

            switch (Cursor.Location) {
            case ECardLocation.Pile:
                movingCard = Piles[Cursor.LocationIndex].LastOrDefault();
                break;
            }

            if (movingCard != null) {
                // We found a movable card
                for (int i = 0; i <= Constants.LastCellIndex; i++) {
                    if (Cells[i] == null && IsLocked(ECardLocation.Cell, i) == false) {
                        // And we found an unlocked empty cell
                        var toMove = new List<CGameCard>();
                        toMove.Add(movingCard);
                        StartMovement(toMove, ECardLocation.Cell, i);
                        return;
                    }
                }
            }
            Sounds.PlayInvalidAction();
        }

        /// <summary>
        /// Sends the top card of the pile or cell under the cursor to the first foundation that
        /// accepts it and is not locked.
        /// </summary>
        public static void MoveToFoundation()
        {
            CGameCard movingCard = null;

            switch (Cursor.Location) {
            case ECardLocation.Cell:
                movingCard = Cells[Cursor.LocationIndex];
                break;

            case ECardLocation.Pile:
                movingCard = Piles[Cursor.LocationIndex].LastOrDefault();
                break;
            }

            if (movingCard != null) {
                // We found a movable card
                for (int i = 0; i <= Constants.LastFoundationIndex; i++) {
                    List<CGameCard> foundationCards = Foundations[i];
                    // && binds tighter than ||, so this reads as: an ace onto an empty foundation,
                    // or the next rank of the same suit onto a non-empty one.
                    if (foundationCards.Count == 0 && movingCard.Number == Constants.FirstCardRank || foundationCards.Count > 0 && movingCard.Number == foundationCards.Last().Number + 1 && movingCard.Suit == foundationCards.Last().Suit) {
                        // And we found the correct place
                        if (IsLocked(ECardLocation.Foundation, i) == false) {
                            // And the place is unlocked
                            var toMove = new List<CGameCard>();
                            toMove.Add(movingCard);
                            StartMovement(toMove, ECardLocation.Foundation, i);
                            return;
                        }
                    }
                }
            }
            Sounds.PlayInvalidAction();
        }

        /// <summary>
        /// Player moves take this overload, which saves undo and counts a trial move.
        /// </summary>
        public static void StartMovement(List<CGameCard> cardsToMove, ECardLocation destinationLocation, int destinationIndex)
        {
            StartMovement(cardsToMove, destinationLocation, destinationIndex, null, true);
        }

        /// <summary>
        /// Every move goes through here. Resetting AutomovingCounter delays automatic moves after
        /// any move. Undo is saved before RemoveCards, so the snapshot still holds the cards at
        /// their source.
        /// </summary>
        public static void StartMovement(List<CGameCard> cardsToMove, ECardLocation destinationLocation, int destinationIndex, int? destinationCardIndexInInitialization, bool createUndo)
        {
            // Create a new moving cards object
            AutomovingCounter = Constants.AutoMovingIntervalFrames;

            // Moves from the deal and from automoving pass false, so they neither replace the undo
            // snapshot nor count toward the trial limit.
            if (createUndo) {
                CreateUndo();
                TrialMovements++;
            }
            CMovingCards movingCards = new CMovingCards(cardsToMove, destinationLocation, destinationIndex, destinationCardIndexInInitialization);
            ListOfMovingCards.Add(movingCards);

            // Removing the cards from Stock, cells and piles right away makes them part of the
            // moving cards only, until the move lands.
            RemoveCards(cardsToMove);

            // If any moved card was selected, the whole selection is dropped, so it never refers
            // to cards that have left their place.
            foreach (CGameCard ifCardSelected in cardsToMove) {
                if (SelectedCards.Contains(ifCardSelected)) {
                    SelectedCards.Clear();
                    break;
                }
            }

            // During the deal UpdatePopulatingPiles plays one sound per round in place of one per
            // card.
            if (GameplayState != EGameplayState.PopulatingPiles) {
                Sounds.PlayMoveCard();
            }
        }

        /// <summary>
        /// Sizes the snapshot arrays to match the live board and marks undo as unavailable, so Undo
        /// at the start of a game does nothing but play the invalid sound.
        /// </summary>
        public static void InitializeUndo()
        {
            // Undo cells
            UndoCells = new CGameCard[Cells.Length];
            for (int i = 0; i <= UndoCells.GetUpperBound(0); i++) {
                UndoCells[i] = null;
            }

            // Undo foundations
            UndoFoundations = new List<CGameCard>[Foundations.Length];
            for (int i = 0; i <= UndoFoundations.GetUpperBound(0); i++) {
                UndoFoundations[i] = new List<CGameCard>();
            }

            // Undo piles
            UndoPiles = new List<CGameCard>[Piles.Length];
            for (int i = 0; i <= UndoPiles.GetUpperBound(0); i++) {
                UndoPiles[i] = new List<CGameCard>();
            }

            IsUndoPossible = false;
        }

        /// <summary>
        /// Takes a deep snapshot of cells, foundations and piles. While a move is still in flight
        /// it keeps the previous snapshot, because the board would be caught mid-move with cards
        /// missing.
        /// </summary>
        public static void CreateUndo()
        {
            if (ListOfMovingCards.Count != 0) {
                return;
            }

            int i;

            // Cells
            for (i = 0; i <= Cells.GetUpperBound(0); i++) {
                UndoCells[i] = (Cells[i] == null ? null : Cells[i].Clone()); // Clone the card for each list
            }

            // Undo foundations
            for (i = 0; i <= Foundations.GetUpperBound(0); i++) {
                List<CGameCard> foundationCards = Foundations[i];
                UndoFoundations[i].Clear();
                foreach (CGameCard card in foundationCards) {
                    UndoFoundations[i].Add(card.Clone());  // Clone the card for each list
                }
            }

            // Undo piles
            for (i = 0; i <= Piles.GetUpperBound(0); i++) {
                List<CGameCard> pileCards = Piles[i];
                UndoPiles[i].Clear();
                foreach (CGameCard card in pileCards) {
                    UndoPiles[i].Add(card.Clone());  // Clone the card for each list
                }
            }
            IsUndoPossible = true;
        }

        /// <summary>
        /// Restores the board from the snapshot and clones again, so the snapshot itself is never
        /// shared with live cards. IsUndoPossible then turns false, so only one step can be undone.
        /// </summary>
        public static void RestoreUndo()
        {
            // Undo is ignored while cards are moving, because the moving cards are not part of the
            // snapshot.
            if (ListOfMovingCards.Count != 0) {
                return;
            }

            if (IsUndoPossible == false) {
                Sounds.PlayInvalidAction();
                return;
            }

            // Cells
            for (int i = 0; i <= Cells.GetUpperBound(0); i++) {
                Cells[i] = (UndoCells[i] == null ? null : UndoCells[i].Clone()); // Clone the card for each list
            }

            // Undo foundations
            for (int i = 0; i <= Foundations.GetUpperBound(0); i++) {
                Foundations[i].Clear();
                foreach (CGameCard card in UndoFoundations[i]) {
                    Foundations[i].Add(card.Clone()); // Clone the card for each list
                }
            }

            // Undo piles
            for (int i = 0; i <= Piles.GetUpperBound(0); i++) {
                Piles[i].Clear();
                foreach (CGameCard card in UndoPiles[i]) {
                    Piles[i].Add(card.Clone()); // Clone the card for each list
                }
            }

            // The old selection may point to cards that have just been replaced by clones, so it
            // is cleared.
            SelectedCards.Clear();

            IsUndoPossible = false;

            Sounds.PlayUndo();
        }

        /// <summary>
        /// Takes each card out of Stock, cells and piles by reference. Foundations are not
        /// searched, so cards placed there stay there.
        /// </summary>
        public static void RemoveCards(List<CGameCard> cardsToRemove)
        {
            int i;
            foreach (CGameCard card in cardsToRemove) {
                Stock.Remove(card);
                for (i = 0; i <= Constants.LastCellIndex; i++) {
                    if (Cells[i] == card)
                        Cells[i] = null;
                }
                foreach (var pile in Piles) {
                    pile.Remove(card);
                }
            }
        }

        /// <summary>
        /// Counts the cards on the board. Stock and cards in flight are not included.
        /// </summary>
        public static int CountCards()
        {
            int i;
            int total = 0;

            for (i = 0; i <= Constants.LastCellIndex; i++) {
                total += (Cells[i] == null ? 0 : 1);
            }
            for (i = 0; i <= Foundations.GetUpperBound(0); i++) {
                total += Foundations[i].Count;
            }
            for (i = 0; i <= Piles.GetUpperBound(0); i++) {
                total += Piles[i].Count;
            }

            return total;
        }

        /// <summary>
        /// Each card placed on a foundation lowers the count from 52, so the scoreboard shows 0
        /// when all four foundations are full.
        /// </summary>
        public static int CountCardsLeft()
        {
            return 52 - Foundations[0].Count - Foundations[1].Count - Foundations[2].Count - Foundations[3].Count;
        }

        /// <summary>
        /// One dealing round fires when the frame counter reaches PopulatingPilesCardIndex times
        /// the current interval. With the interval shrinking by 2, rounds fire at frames 0, 48, 92,
        /// 132 and so on. When a call ends with no move in flight, dealing is over and play begins.
        /// </summary>
        public static void UpdatePopulatingPiles()
        {
            if (PopulatingPilesCounter >= PopulatingPilesCardIndex * PopulatingPilesCounterInterval) {
                List<CGameCard> cardsToMove = new List<CGameCard>();

                // Takes up to LastPileIndex + 1 cards from the end of Stock. A short Stock gives
                // fewer cards, and an empty one gives none.
                for (int i = 0; i <= Constants.LastPileIndex; i++) {
                    if (Stock.Count - 1 - i >= 0) {
                        cardsToMove.Add(Stock[Stock.Count - 1 - i]);
                    }
                }
                // After reversing, cardsToMove[0] is the deepest of the taken cards. It goes to
                // the highest pile index, and the last Stock card goes to pile 0.
                cardsToMove.Reverse();

                int Index = 0;
                int RelativeIndex = cardsToMove.Count - 1;
                while (Index <= cardsToMove.Count - 1) {
                    // PopulatingPilesCardIndex is passed as the card's slot in its pile. Undo is
                    // not saved, so the deal neither fills the snapshot nor counts as a trial
                    // move.
                    StartMovement(new List<CGameCard>(new CGameCard[] { cardsToMove[Index] }), ECardLocation.Pile, RelativeIndex, PopulatingPilesCardIndex, false);

                    Index += 1;
                    RelativeIndex -= 1;
                }

                if (cardsToMove.Count > 0) {
                    Sounds.PlayMoveCard();
                }

                PopulatingPilesCardIndex += 1;
                PopulatingPilesCounterInterval -= 2;
            }
            PopulatingPilesCounter += 1;
            if (ListOfMovingCards.Count == 0) {
                // Stock has been emptied by RemoveCards during the deal, so this records how many
                // cards are left after dealing.
                CardsInStockAtTheBeginning = Stock.Count;
                GameplayState = EGameplayState.Playing;
            }
        }

        /// <summary>
        /// Quick check of whether a card has any place to go. Every ace counts as placeable, and so
        /// does any card while some pile is empty. Otherwise it needs a pile top of the other
        /// colour one rank higher, or a foundation top of its suit one rank lower.
        /// </summary>
        public static bool CardCanBeMovedToPilesOrFoundations(CGameCard card)
        {
            int i;

            // If any card can be moved to the foundations, or an ace, then return true
            if (card.Number == Constants.FirstCardRank) {
                return true;
            }

            // If any card can be moved to the empty piles, or under a suitable pile card, return true
            for (i = 0; i <= Piles.GetUpperBound(0); i++) {
                if (Piles[i].Count == 0) {
                    return true;
                } else if (Piles[i].Last().Color != card.Color && Piles[i].Last().Number == card.Number + 1) {
                    return true;
                }
            }

            // If any card can be moved under a suitable foundation card, return true
            for (i = 0; i <= Foundations.GetUpperBound(0); i++) {
                if (Foundations[i].Count > 0 && Foundations[i].Last().Suit == card.Suit && Foundations[i].Last().Number == card.Number - 1) {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Opens the no-moves menu when nothing is moving, no cell or pile is free, and no cell
        /// card or pile top fits anywhere. Only single cards are checked, and only when no other
        /// menu is open.
        /// </summary>
        public static void CheckNoAvailableMoves()
        {
            if (ListOfMovingCards.Count > 0) {
                // Do not count trial if cards are being moved
                return;
            }

            // If there are empty cells or piles, a move is still available
            if (CountEmptyCellsAndPiles() > 0) {
                return;
            }

            // Check if some card can be transfered to foundations or piles
            foreach (CGameCard card in Cells) {
                if (card != null && CardCanBeMovedToPilesOrFoundations(card) == true) {
                    return;
                }
            }
            foreach (List<CGameCard> pile in Piles) {
                if (pile.Count > 0 && CardCanBeMovedToPilesOrFoundations(pile.Last())) {
                    return;
                }
            }

            if (Globals.Menu.CurrentMenu == ECurrentMenu.None) {
                Sounds.PlayInvalidAction();
                // Marks the menu buttons as already pressed, so the press that triggered this is
                // not read again by the new menu.
                Input.SetAllPreviousMenuPressed();
                Globals.Menu.LoadNoMovesMenu();
            }
        }

        /// <summary>
        /// Switches to Completing once every pile descends from bottom to top without any card
        /// higher than the card below it. Piles of zero or one card always pass; cells and Stock
        /// are not checked.
        /// </summary>
        public static void CheckGameReadyToBeAutoCompleted()
        {
            foreach (var cards in Piles) {
                if (cards.Count > 1) {
                    for (int i = 1; i <= cards.Count - 1; i++) {
                        if (cards[i].Number > cards[i - 1].Number) {
                            return;
                        }
                    }
                }
            }
            // Automatically complete the game
            GameplayState = EGameplayState.Completing;
        }

        /// <summary>
        /// Finished means nothing is in flight and each foundation's top card is LastCardRank. The
        /// congratulations menu opens only when no other menu is showing.
        /// </summary>
        public static void CheckGameCompleted()
        {
            if (ListOfMovingCards.Count == 0) {
                bool isFinished = true;
                for (int i = 0; i <= Constants.LastFoundationIndex; i++) {
                    if (Foundations[i].Count <= 0 || Foundations[i].Last().Number != Constants.LastCardRank) {
                        isFinished = false;
                    }
                }
                if (isFinished && Globals.Menu.CurrentMenu == ECurrentMenu.None) {
                    Globals.Menu.LoadCongratulationsMenu();
                }
            }
        }

        /// <summary>
        /// A card of rank 3 or higher is still needed while a card of the other colour one rank
        /// lower sits in a cell, a pile or a move. That lower card could still be placed on it, so
        /// automoving leaves it alone. A red 5 is needed while a black 4 is there. Foundation cards
        /// are not checked.
        /// </summary>
        public static bool IsCardNeccesary(CGameCard checkCard)
        {
            // Aces and twos are never needed to hold other cards
            if (checkCard.Number <= 2) {
                return false;
            }

            // Check if the card is in cells
            foreach (CGameCard card in Cells) {
                if (card != null && checkCard.Color != card.Color && checkCard.Number == card.Number + 1) {
                    return true;
                }
            }

            //check if any card in Pile is Lower than checkCard
            foreach (List<CGameCard> pile in Piles) {
                foreach (CGameCard card in pile) {
                    if (checkCard.Color != card.Color && checkCard.Number == card.Number + 1) {
                        return true;
                    }
                }
            }

            // check if any Moving Card is Lower than checkCard
            foreach (CMovingCards movingCards in ListOfMovingCards) {
                foreach (CGameCard card in movingCards.CardsBeingMoved) {
                    if (checkCard.Color != card.Color && checkCard.Number == card.Number + 1) {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// After AutomovingCounter runs out, tries each unlocked foundation in order, first with
        /// cell cards and then with pile tops. It starts at most one move per call, so each
        /// automatic move resets the delay through StartMovement.
        /// </summary>
        public static void UpdateAutomoving()
        {
            if (AutomovingCounter > 0) {
                AutomovingCounter -= 1;
            }
            if (AutomovingCounter <= 0) {
                for (int i = 0; i <= Constants.LastFoundationIndex; i++) {

                    if (IsLocked(ECardLocation.Foundation, i) == false) {

                        var lastFoundationCard = Foundations[i].LastOrDefault();

                        // Try to move card in cells
                        for (int j = 0; j <= Cells.GetUpperBound(0); j++) {
                            CGameCard card = Cells[j];
                            if (card != null) {
                                // The same acceptance rule as MoveToFoundation: an ace onto an
                                // empty foundation, or the next card of the foundation's suit.
                                if (lastFoundationCard == null && card.Number == Constants.FirstCardRank || lastFoundationCard != null && card.Suit == lastFoundationCard.Suit && card.Number == lastFoundationCard.Number + 1) {
                                    if (IsLocked(ECardLocation.Cell, j) == false && IsCardNeccesary(card) == false) {
                                        var toMove = new List<CGameCard>();
                                        toMove.Add(card);
                                        StartMovement(toMove, ECardLocation.Foundation, i, null, false);
                                        return;
                                    }
                                }
                            }
                        }

                        // Try to move card in pile tops
                        for (int j = 0; j <= Piles.GetUpperBound(0); j++) {
                            CGameCard card = Piles[j].LastOrDefault();
                            if (card != null) {
                                if (lastFoundationCard == null && card.Number == Constants.FirstCardRank || lastFoundationCard != null && card.Suit == lastFoundationCard.Suit && card.Number == lastFoundationCard.Number + 1) {
                                    if (IsLocked(ECardLocation.Pile, j) == false && IsCardNeccesary(card) == false) {
                                        var toMove = new List<CGameCard>();
                                        toMove.Add(card);
                                        StartMovement(toMove, ECardLocation.Foundation, i, null, false);
                                        return;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles one frame of player input. Most actions trigger only on the frame a button goes
        /// from released to pressed. Left and right also repeat while held.
        /// </summary>
        public static void UpdatePlaying()
        {
            TimeFrames += 1;
            Cursor.UpdateAnimation();
            if (WaitToRepeatCounter > 0) {
                WaitToRepeatCounter -= 1;
            }

            // Up & Down movement
            if (!(Input.PressedState.Left || Input.PressedState.Right)) {
                if (Input.PressedState.Up && (Input.PreviousPressedState.Up == false)) {
                    Cursor.MoveUp();
                }
                if (Input.PressedState.Down && (Input.PreviousPressedState.Down == false)) {
                    Cursor.MoveDown();
                }
            }

            // Left movement
            if (Input.PressedState.Left && (Input.PreviousPressedState.Left == false) || Input.PressedState.Left && (Input.PreviousPressedState.Left == true && WaitToRepeatCounter == 0)) {
                WaitToRepeatCounter = Input.PreviousPressedState.Left ? Constants.WaitToRepeatKeyShortPause : Constants.WaitToRepeatKeyLongPause;
                Cursor.MoveLeft();
            }

            // Right movement
            if (Input.PressedState.Right && (Input.PreviousPressedState.Right == false) || Input.PressedState.Right && (Input.PreviousPressedState.Right && WaitToRepeatCounter == 0)) {
                WaitToRepeatCounter = Input.PreviousPressedState.Right ? Constants.WaitToRepeatKeyShortPause : Constants.WaitToRepeatKeyLongPause;
                Cursor.MoveRight();
            }

            // Holding the button keeps resetting the timer. Update counts it down, so aces stay
            // visible for ShowAcesMinFrames after release.
            if (Input.PressedState.ShowAces) {
                ShowAcesFrames = Constants.ShowAcesMinFrames;
            }

            if (Input.PressedState.Undo && (Input.PreviousPressedState.Undo == false)) {
                RestoreUndo();
            }

            if (Input.PressedState.DeselectCard && (Input.PreviousPressedState.DeselectCard == false) && SelectedCards.Count > 0) {
                SelectedCards.Clear();
                Sounds.PlayDeselectCard();
            }

            if (Input.PressedState.MoveToCell && (Input.PreviousPressedState.MoveToCell == false)) {
                // Actions from a location that a move is still heading to are refused.
                if (IsLocked(Cursor.Location, Cursor.LocationIndex)) {
                    Sounds.PlayInvalidAction();
                } else {
                    MoveToCell();
                }
            }

            if (Input.PressedState.MoveToFoundation && (Input.PreviousPressedState.MoveToFoundation == false)) {
                if (IsLocked(Cursor.Location, Cursor.LocationIndex)) {
                    Sounds.PlayInvalidAction();
                } else {
                    MoveToFoundation();
                }
            }

            if (Input.PressedState.SelectCard && (Input.PreviousPressedState.SelectCard == false)) {
                if (IsLocked(Cursor.Location, Cursor.LocationIndex)) {
                    Sounds.PlayInvalidAction();
                } else if (SelectedCards.Count > 0) {
                    // See if a card can be moved to destination, if not, select destination cards
                    bool haveToAskIfMoveOnlyOne, failForEmptyPlaces;
                    int failForEmptyPlacesCards;
                    // With a selection, pressing select first tries to move it to the cursor. The
                    // ask-only-one menu defers the choice to the player; otherwise the move starts
                    // now.
                    if (CheckMovement(out haveToAskIfMoveOnlyOne, out failForEmptyPlaces, out failForEmptyPlacesCards)) {
                        if (haveToAskIfMoveOnlyOne) {
                            Input.SetAllPreviousMenuPressed();
                            Sounds.MenuSelect.Play();
                            Globals.Menu.LoadAskIfMoveOnlyOneMenu();
                        } else {
                            PerformMovement();
                        }
                    } else {
                        // When the move is not possible, SelectCards either clears the selection
                        // (same last card) or plays the invalid sound. The not-enough-places menu
                        // then shows how many cards the run needed.
                        SelectCards();
                        if (failForEmptyPlaces) {
                            Input.SetAllPreviousMenuPressed();
                            Globals.Menu.LoadNotEnoughEmptyPlacesMenu(failForEmptyPlacesCards);
                        }
                    }
                } else {
                    SelectCards();
                }
            }
        }

        /// <summary>
        /// Finished moves are gathered first and removed after the loop, because changing a List
        /// during foreach throws InvalidOperationException.
        /// </summary>
        public static void UpdateMovingCards()
        {
            List<CMovingCards> cardsToRemove = new List<CMovingCards>();

            // Update each list of cards (Only one will be used)
            foreach (CMovingCards movingCards in ListOfMovingCards) {
                movingCards.Update();
                // It's finished? Remove it
                if (movingCards.Finished == true) {
                    cardsToRemove.Add(movingCards);
                }
            }

            // Remove completed
            foreach (CMovingCards movingCards in cardsToRemove) {
                ListOfMovingCards.Remove(movingCards);
            }
        }

        /// <summary>
        /// The per-frame entry point. It decrements the ace timer even while a menu is open,
        /// returns early when a menu is up, opens the main menu on Start or when the last used
        /// controller disconnects, and then runs the current state's logic. Moving cards advance in
        /// every state.
        /// </summary>
        public static void Update()
        {
            if (ShowAcesFrames > 0) {
                ShowAcesFrames -= 1;
            }

            if (Globals.Menu.CurrentMenu != ECurrentMenu.None) {
                // Don't update the game if the menu is displayed
                return;
            }

            bool anyConnected = Input.LastUsedPlayerIndexIsConnected;

            if ((Input.PressedState.MenuStart && (Input.PreviousPressedState.MenuStart == false) || !anyConnected)) {
                Input.SetAllPreviousMenuPressed();
                Globals.Menu.LoadMainMenu();
                Sounds.MenuSelect.Play();
                return;
            }

            switch (GameplayState) {
            case EGameplayState.PopulatingPiles:
                UpdatePopulatingPiles();
                break;

            case EGameplayState.Playing:
                UpdatePlaying();
                CheckNoAvailableMoves();

                // With automatic moves on, completion is handled by switching to Completing.
                // Otherwise it is checked here directly.
                if (Globals.Options.AutomaticMovesEnabled) {
                    UpdateAutomoving();
                    CheckGameReadyToBeAutoCompleted();
                } else {
                    CheckGameCompleted();
                }
                break;

            // Completing takes no player input and only automoves until CheckGameCompleted opens
            // the congratulations menu.
            case EGameplayState.Completing:
                UpdateAutomoving();
                CheckGameCompleted();
                break;
            }

            UpdateMovingCards();

            // Counts only player moves, which are the ones that increment TrialMovements. On the
            // 21st the demo menu opens and keeps reopening while it stays above 20.
            if (Globals.IsTrial && TrialMovements > 20) {
                Input.SetAllPreviousMenuPressed();
                Globals.Menu.LoadDemoAdForMovementLimitMenu();
            }
        }
    }
}
