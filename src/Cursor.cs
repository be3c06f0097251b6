/*
 * Keeps one global keyboard cursor over the board: Location says whether it is on a cell, a
 * foundation or a pile, and LocationIndex says which one. Each Move method turns a direction into
 * a call to one of the GoTo methods. Each GoTo method restarts the pulse animation, stores the new
 * position and only then refreshes ValidMovement from Gameplay.CheckMovement. Cells and
 * foundations share one wrapping row, with cells first, while piles wrap among themselves.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace PrineRen
{
    static class Cursor
    {
        public static ECardLocation Location;
        public static int LocationIndex;
        private static bool PValidMovement = false;
        /// <summary>
        /// Reports false whenever no cards are selected, whatever was last stored; the stored flag
        /// only matters while a selection exists.
        /// </summary>
        public static bool ValidMovement { get { if (Gameplay.SelectedCards.Count == 0) return false; else return PValidMovement; } set { PValidMovement = value; } }
        public static double AnimationAngle = 0;

        public static void ResetAnimation()
        {
            Cursor.AnimationAngle = 0;
        }
        public static void UpdateAnimation()
        {
            Cursor.AnimationAngle += Constants.AnimationAngleVelocity;
            // Subtracting one full turn keeps the angle bounded, e.g. 6.30 becomes about 0.017, so
            // it can grow every frame without limit.
            if (Cursor.AnimationAngle > System.Math.PI * 2) Cursor.AnimationAngle -= System.Math.PI * 2;
        }
        public static void UpdateValidMovement()
        {
            Cursor.ValidMovement = Gameplay.CheckMovement();
        }
        public static bool IsEmptyPile(int pileIndex)
        {
            // Indexes outside 0..LastPileIndex count as empty; the short-circuit checks the range
            // before Piles is indexed, so a bad index does not throw here.
            return pileIndex < 0 || pileIndex > Constants.LastPileIndex || Gameplay.Piles[pileIndex].Count == 0;
        }
        public static void GoToCell(int cellIndex)
        {
            Cursor.ResetAnimation();
            Cursor.Location = ECardLocation.Cell;
            Cursor.LocationIndex = cellIndex;
            Cursor.UpdateValidMovement();
        }
        public static void GoToFoundation(int foundationIndex)
        {
            Cursor.ResetAnimation();
            Cursor.Location = ECardLocation.Foundation;
            Cursor.LocationIndex = foundationIndex;
            Cursor.UpdateValidMovement();
        }
        public static void GoToPile(int pileIndex)
        {
            Cursor.ResetAnimation();
            Cursor.Location = ECardLocation.Pile;
            Cursor.LocationIndex = pileIndex;
            Cursor.UpdateValidMovement();
        }
        public static void MoveUp()
        {
            switch (Cursor.Location)
            {
                case ECardLocation.Cell: Cursor.GoToPile(Cursor.LocationIndex); break;
                // Foundation i sits above pile i + 4, so foundation 0 maps to pile 4.
                case ECardLocation.Foundation: Cursor.GoToPile(Cursor.LocationIndex + 4); break;
                case ECardLocation.Pile:
                    // Piles up to LastCellIndex lead to the cell with the same index, and piles
                    // from 4 on lead to foundation index minus 4; a pile matching neither leaves
                    // the cursor where it is.
                    if (Cursor.LocationIndex <= Constants.LastCellIndex) Cursor.GoToCell(Cursor.LocationIndex);
                    else if (Cursor.LocationIndex >= 4) Cursor.GoToFoundation(Cursor.LocationIndex - 4);
                    break;
            }
        }
        public static void MoveDown()
        {
            // Only two rows exist, so moving down is the same toggle between the top row and the
            // piles.
            Cursor.MoveUp();
        }
        public static void MoveLeft()
        {
            switch (Cursor.Location)
            {
                case ECardLocation.Cell:
                    // Stepping left off cell 0 wraps to the last foundation, and left of
                    // foundation 0 is the last cell, making one circular row.
                    if (Cursor.LocationIndex <= 0) Cursor.GoToFoundation(Constants.LastFoundationIndex);
                    else Cursor.GoToCell(Cursor.LocationIndex - 1);
                    break;
                case ECardLocation.Foundation:
                    if (Cursor.LocationIndex <= 0) Cursor.GoToCell(Constants.LastCellIndex);
                    else Cursor.GoToFoundation(Cursor.LocationIndex - 1);
                    break;
                case ECardLocation.Pile:
                    int NewLocInd = Cursor.LocationIndex - 1;
                    if (NewLocInd < 0) NewLocInd = Constants.LastPileIndex;
                    Cursor.GoToPile(NewLocInd);
                    break;
            }
        }
        public static void MoveRight()
        {
            switch (Cursor.Location)
            {
                case ECardLocation.Cell:
                    // Right of the last cell is foundation 0 and right of the last foundation is
                    // cell 0, mirroring MoveLeft.
                    if (Cursor.LocationIndex >= Constants.LastCellIndex) Cursor.GoToFoundation(0);
                    else Cursor.GoToCell(Cursor.LocationIndex + 1);
                    break;
                case ECardLocation.Foundation:
                    if (Cursor.LocationIndex >= Constants.LastFoundationIndex) Cursor.GoToCell(0);
                    else Cursor.GoToFoundation(Cursor.LocationIndex + 1);
                    break;
                case ECardLocation.Pile:
                    int NewLocInd = Cursor.LocationIndex + 1;
                    if (NewLocInd > Constants.LastPileIndex) NewLocInd = 0;
                    Cursor.GoToPile(NewLocInd);
                    break;
            }
        }
    }
}
