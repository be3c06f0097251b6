/*
 * Holds one playing card: its number and suit, fixed at construction through private setters, the
 * image used to draw it, and a face-down flag that callers may change.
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
    class CGameCard
    {
        private int PNumber;
        public int Number { get { return this.PNumber; } private set { this.PNumber = value; } }
        private ECardSuit PSuit;
        public ECardSuit Suit { get { return this.PSuit; } private set { this.PSuit = value; } }
        public ECardColor Color
        {
            get
            {
                // Hearts and diamonds are red; every other suit is black.
                if (this.Suit == ECardSuit.H || this.Suit == ECardSuit.D) return ECardColor.Red;
                else return ECardColor.Black;
            }
        }
        private Texture2D PImage;
        public Texture2D Image { get { return this.PImage; } private set { this.PImage = value; } }
        public bool IsDownturned;
        public CGameCard(int number, ECardSuit suit, Texture2D image)
        {
            this.Number = number;
            this.Suit = suit;
            this.Image = image;
        }
        public CGameCard Clone()
        {
            // MemberwiseClone gives a shallow copy: the clone shares the same Texture2D object,
            // while its IsDownturned flag can then change independently.
            return (CGameCard)this.MemberwiseClone();
        }
    }
}
