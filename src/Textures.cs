/*
 * Keeps every texture, font and background the game draws in static fields, filled once by
 * LoadContent from a ContentManager. LoadContent also builds the master deck in
 * Gameplay.OriginalCards, one CGameCard per suit and rank with its own face texture. It must
 * therefore run before anything reads that list or these fields. Backgrounds become a 5 by 4 grid
 * loaded from numbered asset names, with thumbnails left null here.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;

namespace PrineRen
{
	static class Textures
	{
		public static Texture2D Black;
		public static Texture2D White;
		public static Texture2D Title;
		public static Texture2D Congratulations;
		public static Texture2D Foundation;
        public static Texture2D StockArrows;
        public static Texture2D StockArrowsRed;
		public static Texture2D Cursor;
		
		#region "Game Controller Button Icons"
		public static Texture2D ButtonA;
		public static Texture2D ButtonB;
		public static Texture2D ButtonX;
		public static Texture2D ButtonY;
		public static Texture2D ButtonA_BN;
		public static Texture2D Controller_Back;
		public static Texture2D Controller_Start;
		public static Texture2D Controller_DPad;
		public static Texture2D Controller_LeftShoulder;
		public static Texture2D Controller_RightShoulder;
		public static Texture2D Controller_LeftThumbstick;
		#endregion

		public static Texture2D HelpRules;
		public static Texture2D Bullet;
        public static Texture2D SelectedBackground;
        public static Texture2D SelectedCardBack;

		public static SpriteFont MenuSpriteFont;
		public static SpriteFont MenuBoldSpriteFont;
		public static SpriteFont MenuSmallSpriteFont;
		public static SpriteFont MenuSmallBoldSpriteFont;

		public static SpriteFont ScoreboardSpriteFont;

		/// <summary>
		/// Indexed [column, row]: 5 columns by 4 rows, 20 backgrounds.
		/// </summary>
		public static SBackground[,] Backgrounds;

		/// <summary>
		/// Each Load call resolves its name against the content manager's root directory; a missing
		/// asset throws and stops the rest of loading.
		/// </summary>
		public static void LoadContent(ContentManager contentManager)
		{
			Black = contentManager.Load<Texture2D>("Black");
			White = contentManager.Load<Texture2D>("White");
			Title = contentManager.Load<Texture2D>("Title");
			Congratulations = contentManager.Load<Texture2D>("Congratulations");
			Foundation = contentManager.Load<Texture2D>("Foundation");
			StockArrows = contentManager.Load<Texture2D>("StockArrows");
			StockArrowsRed = contentManager.Load<Texture2D>("StockArrowsRed");
			Cursor = contentManager.Load<Texture2D>("Arrow");

			MenuSpriteFont = contentManager.Load<SpriteFont>("MenuSpriteFont");
			MenuBoldSpriteFont = contentManager.Load<SpriteFont>("MenuBoldSpriteFont");
			MenuSmallSpriteFont = contentManager.Load<SpriteFont>("MenuSmallSpriteFont");
			MenuSmallBoldSpriteFont = contentManager.Load<SpriteFont>("MenuSmallBoldSpriteFont");

			ScoreboardSpriteFont = contentManager.Load<SpriteFont>("ScoreboardSpriteFont");

			HelpRules = contentManager.Load<Texture2D>("HelpRules");
			Bullet = contentManager.Load<Texture2D>("Bullet");

			ButtonA = contentManager.Load<Texture2D>("Controller_A");
			ButtonB = contentManager.Load<Texture2D>("Controller_B");
			ButtonX = contentManager.Load<Texture2D>("Controller_X");
			ButtonY = contentManager.Load<Texture2D>("Controller_Y");
			ButtonA_BN = contentManager.Load<Texture2D>("Controller_A_BN");
			Controller_Back = contentManager.Load<Texture2D>("Controller_Back");
			Controller_Start = contentManager.Load<Texture2D>("Controller_Start");
			Controller_LeftThumbstick = contentManager.Load<Texture2D>("Controller_LeftThumbstick");
			Controller_DPad = contentManager.Load<Texture2D>("Controller_DPad");
			Controller_LeftShoulder = contentManager.Load<Texture2D>("Controller_LeftShoulder");
			Controller_RightShoulder = contentManager.Load<Texture2D>("Controller_RightShoulder");
            SelectedBackground = contentManager.Load<Texture2D>("SelectedBackground");
            SelectedCardBack = contentManager.Load<Texture2D>("SelectedCardBack");

			// The list is replaced on each call, so running LoadContent again rebuilds the deck
			// rather than appending duplicates.
			Gameplay.OriginalCards = new List<CGameCard>();
			
			// The loop increments the suit enum from C through S, so every enum value numerically
			// between them also gets cards. The asset name is the suit's enum name followed by the
			// rank number; for example, suit C with rank 5 loads "C5".
			for(ECardSuit I = ECardSuit.C; I <= ECardSuit.S; I++)
			{
				for (int J = Constants.FirstCardRank; J <= Constants.LastCardRank; J++)
				{
					Gameplay.OriginalCards.Add(new CGameCard(J, I, contentManager.Load<Texture2D>(I + J.ToString())));
				}
			}

			Backgrounds = new SBackground[5, 4];
			// Rows are the outer loop, so numbering runs across columns first: Background1 to
			// Background5 fill row 0, and [2, 1] gets 1*5 + 2 + 1, which is Background8.
			int FileNameCounter = 1;
			for (int Row = 0; Row <= Backgrounds.GetUpperBound(1); Row++)
			{
				for (int Col = 0; Col <= Backgrounds.GetUpperBound(0); Col++)
				{
					Backgrounds[Col, Row].FileName = "Background" + FileNameCounter;
					Backgrounds[Col, Row].Texture = contentManager.Load<Texture2D>(Backgrounds[Col, Row].FileName);
					// Thumbnails start empty; nothing here creates them.
					Backgrounds[Col, Row].ThumbnailTexture = null;
					FileNameCounter++;
				}
			}
		}
	}
}
