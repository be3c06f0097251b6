/*
 * Loads the game's sound effects by content name and plays them. The card-action effects are
 * private and can only be reached through the Play methods, while the menu and congratulation
 * effects are public so callers can play them directly. LoadContent has to run before any Play
 * method, because the fields stay null until it does.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Media;

namespace PrineRen
{
    internal static class Sounds
    {
        static SoundEffect
            InvalidAction,
            SelectCard,
            DeselectCard,
            MoveCard,
            Undo;

        public static SoundEffect
            MenuSelect,
            MenuMove,
            Congratulations;

        public static void LoadContent(ContentManager contentManager)
        {
            InvalidAction = contentManager.Load<SoundEffect>("Error");
            SelectCard = contentManager.Load<SoundEffect>("[M]UI_Clicks01");
            DeselectCard = contentManager.Load<SoundEffect>("[M]UI_Clicks02");
            MoveCard = contentManager.Load<SoundEffect>("[M]UI_Misc03");
            Undo = contentManager.Load<SoundEffect>("[M]UI_Misc04");
            MenuMove = contentManager.Load<SoundEffect>("AZS_MenuMove");
            MenuSelect = contentManager.Load<SoundEffect>("AZS_MenuSelect");
            Congratulations =
                contentManager.Load<SoundEffect>("[M]big applause 2");
        }
            
        /// <summary>
        /// An invalid action also makes the controller vibrate through Vibration; this is the only
        /// Play method that does more than play a sound.
        /// </summary>
        public static void PlayInvalidAction()
        {
            InvalidAction.Play();
            Vibration.CreateDamageVibration();
        }

        public static void PlaySelectCard()
        {
            SelectCard.Play();
        }

        public static void PlayDeselectCard()
        {
            DeselectCard.Play();
        }

        public static void PlayMoveCard()
        {
            MoveCard.Play();
        }

        public static void PlayUndo()
        {
            Undo.Play();
        }
    }
}
