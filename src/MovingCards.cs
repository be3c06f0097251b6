/*
 * Animates a group of cards gliding across the board and then commits them to Gameplay's cells,
 * piles or foundations. The constructor fixes an origin and a destination point: for a normal move
 * it finds where the first card currently lies, and for dealing it starts at the stock and targets
 * a given slot in a pile. Update advances one frame at a time, easing the position over 60 frames,
 * and Draw renders the group as a column at the current position. On the last frame the cards are
 * added to their destination and Finished is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace PrineRen
{
    class CMovingCards
    {
        public List<CGameCard> CardsBeingMoved;
        public ECardLocation OriginLocation;
        public ECardLocation DestinationLocation;
        public int DestinationIndex;
        private Vector2 OriginVector;
        private Vector2 DestinationVector;
        private Vector2 CurrentVector;
        /// <summary>
        /// A float so that CurrentFrame / 60 in Update gives fractional progress rather than
        /// integer division.
        /// </summary>
        private float CurrentFrame=0;
        public bool Finished = false;
        public CMovingCards(List<CGameCard> cardsToMove, ECardLocation destinationLocation, int destinationIndex, int? destinationCardIndexInInitialization)
        {
            this.DestinationLocation = destinationLocation;
            this.DestinationIndex = destinationIndex;
            this.CardsBeingMoved = cardsToMove;
            // A null slot means an ordinary move; a value means the cards are being dealt from the
            // stock into that slot number of the destination pile.
            if (destinationCardIndexInInitialization == null)
            {
                Boolean AlreadyFound = false;
                #region Determine Origin
                for (int i = 0; i <= Constants.LastCellIndex; i++)
                {
                    // Cards are matched by reference against the first card of the group, cells
                    // first and then every card of every pile.
                    if (Gameplay.Cells[i] == cardsToMove.First())
                    {
                        this.OriginVector.X = Gameplay.GetCellX(i);
                        this.OriginVector.Y = Constants.CellsY;
                        this.OriginLocation = ECardLocation.Cell;
                        AlreadyFound = true;
                        break;
                    }
                }
                if (!AlreadyFound)
                {
                    for (int i = 0; i <= Constants.LastPileIndex; i++)
                    {
                        List<CGameCard> CurrentPile = Gameplay.Piles[i];
                        if (CurrentPile.Count > 0)
                        {
                            for (int j = 0; j <= CurrentPile.Count - 1; j++)
                            {
                                if (CurrentPile[j] == cardsToMove.First())
                                {
                                    this.OriginVector.X = Gameplay.GetPileX(i);
                                    this.OriginVector.Y = Gameplay.GetCardInPileY(i, j);
                                    this.OriginLocation = ECardLocation.Pile;
                                    AlreadyFound = true;
                                    break;
                                }
                            }
                        }
                    }
                }
                #endregion
                #region Determine Destination
                switch (destinationLocation)
                {
                    case ECardLocation.Cell:
                        this.DestinationVector.X = Gameplay.GetCellX(this.DestinationIndex);
                        this.DestinationVector.Y = Constants.CellsY;
                        break;
                    case ECardLocation.Foundation:
                        this.DestinationVector.X = Gameplay.GetFoundationX(this.DestinationIndex);
                        this.DestinationVector.Y = Constants.FoundationsY;
                        break;
                    case ECardLocation.Pile:
                        this.DestinationVector.X = Gameplay.GetPileX(this.DestinationIndex);
                        List<CGameCard> DestinationPile = Gameplay.Piles[destinationIndex];
                        if (DestinationPile.Count == 0) this.DestinationVector.Y = Constants.PilesY;
                        else this.DestinationVector.Y = Gameplay.GetCardInPileY(this.DestinationIndex, DestinationPile.Count - 1) + Constants.CardSeparation;
                        break;
                }
                #endregion
            }
            else
            {
                this.OriginVector.X = Constants.StockX;
                this.OriginVector.Y = Constants.StockY;
                this.DestinationVector.X = Gameplay.GetPileX(this.DestinationIndex);
                // Each dealt card lands at its own depth, e.g. slot 2 gives PilesY plus two
                // separations; OriginLocation is not set on this path.
                this.DestinationVector.Y = Constants.PilesY + Constants.CardSeparation * destinationCardIndexInInitialization.Value;
            }
            this.CurrentVector = this.OriginVector;
        }
        public void Update()
        {
            if (this.Finished) return;
            else
            {
                this.CurrentFrame++;
                // SmoothStep eases in and out, so at frame 30 the progress is 0.5 and the cards
                // are halfway.
                this.CurrentVector = Vector2.SmoothStep(this.OriginVector, this.DestinationVector, this.CurrentFrame / 60);
                if (this.CurrentFrame >= 60)
                {
                    this.FinishMovement();
                }
            }
        }
        public void Draw(SpriteBatch mySpriteBatch)
        {
            for (int i = 0; i <= this.CardsBeingMoved.Count - 1; i++)
            {
                // Each card after the first is drawn one CardSeparation lower, keeping the group
                // stacked while it travels; Convert.ToInt32 rounds to the nearest pixel.
                Gameplay.DrawCard(mySpriteBatch, this.CardsBeingMoved[i], Convert.ToInt32(this.CurrentVector.X), Convert.ToInt32(this.CurrentVector.Y) + i * Constants.CardSeparation);
            }
        }
        private void FinishMovement()
        {
            switch (this.DestinationLocation)
            {
                // A cell holds one card, so only the group's last card is stored there; piles and
                // foundations take the whole group in order.
                case ECardLocation.Cell: Gameplay.Cells[this.DestinationIndex] = this.CardsBeingMoved.Last(); break;
                case ECardLocation.Pile: Gameplay.Piles[this.DestinationIndex].AddRange(this.CardsBeingMoved); break;
                case ECardLocation.Foundation: Gameplay.Foundations[this.DestinationIndex].AddRange(this.CardsBeingMoved); break;
            }
            this.Finished = true;
            // The board has just changed, so the cursor's move validity is recomputed after
            // Finished is set.
            Cursor.UpdateValidMovement();
        }
    }
}
