using System;

namespace PrineRen
{
    public static class Texts
    {
        public static string Version;
        public static string Copyright = "©2010  Tomas Ribera Lund";

        /// <summary>
        /// Globals also uses this as the storage container name, so changing it changes where
        /// options and best times are saved and loaded.
        /// </summary>
        public static string GameName = "Classic FreeCell";

        public static string
            MainMenu_ContinueGame,
            MainMenu_NewGame,
            MainMenu_UnlockFullGame,
            MainMenu_Help,
            MainMenu_Options,
            MainMenu_BestTimes,
            MainMenu_Exit,
            MainMenu_Credits,
            OptionsMenu_SelectBackdground,
            OptionsMenu_SelectCardBack,
            OptionsMenu_SoundVolume,
            OptionsMenu_MusicVolume,
            OptionsMenu_Vibration,
            OptionsMenu_AutomaticMoves,
            OptionsMenu_Enabled,
            OptionsMenu_Disabled,
            OptionsMenu_CursorAnimation,
            OptionsMenu_Back,
            AskIfMoveOnlyOneMenu_MovePile,
            AskIfMoveOnlyOneMenu_MoveOne,
            Scoreboard_CardsLeft,
            Scoreboard_Time,
            CongratulationsMenu_TimeUsed,
            NotEnoughEmptyPlacesMenu_Message1,
            NotEnoughEmptyPlacesMenu_Message2,
            NoMovesMenu_Message,
            NoMovesMenu_Undo,
            QuitGameQuestion,
            NewBestTimeNotice,
            ReturnToMainMenu,
            Select,
            DeviceMessageBox_Title,
            DeviceMessageBox_Text,
            DeviceRemovedMessageBox_Title,
            DeviceRemovedMessageBox_Text,
            OKMessageBox_Button,
            HelpController_Title,
            HelpController_StickAndDPAD,
            HelpController_Back,
            HelpController_Start,
            HelpController_X,
            HelpController_Y,
            HelpController_A,
            HelpController_B,
            HelpController_LeftAndRightShoulder,
            HelpRulesMainTitle,
            HelpRulesTitleFoundations,
            HelpRulesTitleTableauPiles,
            HelpRulesTitleCells,
            Yes,
            No,
            Continue,
            Back,
            MainMenu,
            NextPage,
            PreviousPage,
            Gamertag,
            TimeUsed,
            CreditsMenu_TitleGeneral,
            CreditsMenu_TitleMusic,
            CreditsMenu_TitleGraphics,
            CreditsMenu_CreditAZS,
            CreditsMenu_CreditGeneral1,
            CreditsMenu_CreditMusic1,
            CreditsMenu_CreditGraphics1,
            CreditsMenu_CreditGraphics2,
            CreditsMenu_CreditGraphics3,
            CreditsMenu_CreditGraphics4,
            DemoNotice1,
            DemoNotice2,
            BestTimesDemoNotice1,
            UnlockFullGame,
            CantBuyMessageBox_Title,
            CantBuyMessageBox_Text;

        public static string[] HelpRulesLines;

        public static void LoadEnglish()
        {
            // Built from the constants, so changing GameVersionMajor or GameVersionMinor updates
            // this text: 1 and 0 give "Version 1.0".
            Version = String.Format("Version {0}.{1}", 
                Constants.GameVersionMajor, Constants.GameVersionMinor);
            MainMenu_ContinueGame = "Continue Game";
            MainMenu_NewGame = "New Game";
            MainMenu_UnlockFullGame = "Unlock Full Game";
            MainMenu_BestTimes = "Best Times";
            MainMenu_Help = "Help";
            MainMenu_Options = "Options";
            MainMenu_Credits = "Credits";
            MainMenu_Exit = "Exit";
            OptionsMenu_SelectBackdground = "Select Background";
            OptionsMenu_SelectCardBack = "Select Card Back";
            OptionsMenu_SoundVolume = "Sound Volume:";
            OptionsMenu_MusicVolume = "Music Volume:";
            OptionsMenu_AutomaticMoves = "Automatic Moves:";
            OptionsMenu_CursorAnimation = "Cursor Animation:";
            OptionsMenu_Vibration = "Vibration:";
            OptionsMenu_Back = "Back";
            OptionsMenu_Enabled = "Enabled";
            OptionsMenu_Disabled = "Disabled";
            CongratulationsMenu_TimeUsed = "Time used:";
            // {0} is a String.Format placeholder that the wording fills with the number of cards
            // the move needs; the {0} in Message2 takes the number the free cells and piles allow.
            NotEnoughEmptyPlacesMenu_Message1 =
                "This move requires moving {0} cards.";
            NotEnoughEmptyPlacesMenu_Message2 =
                "You only have enough empty cells and empty piles to move {0}.";
            NoMovesMenu_Message =
                "There are no more possible moves.";
            NoMovesMenu_Undo =
                "Undo Last Move";
            AskIfMoveOnlyOneMenu_MovePile = "Move Pile";
            AskIfMoveOnlyOneMenu_MoveOne = "Move One Card";
            QuitGameQuestion =
                "Are you sure you want to quit the current game?";
            NewBestTimeNotice =
                "You have a new best time!";
            ReturnToMainMenu = "Return to Main Menu";
            Scoreboard_CardsLeft = "Cards Left:";
            Scoreboard_Time = "Time:";
            Yes = "Yes";
            No = "No";
            Continue = "Continue";
            Select = "Select";
            Back = "Back";
            MainMenu = "Main Menu";
            NextPage = "Next Page";
            PreviousPage = "Previous Page";
            Gamertag = "Gamertag";
            TimeUsed = "Time Used";

            // MyStorageDevice shows this when the selector closes without a device, and the
            // selector then opens again.
            DeviceMessageBox_Title = "Device selection";
            DeviceMessageBox_Text = 
                "Select a device for options and best times to continue.";
            // MyStorageDevice shows this when the selected device disconnects.
            DeviceRemovedMessageBox_Title = "Device removed";
            DeviceRemovedMessageBox_Text =
                "Please, insert the device again. If only one device is " +
                "connected and you continue, that device will be used and " +
                "its options and best times will be overwritten with the " +
                "current ones.";
            CantBuyMessageBox_Title = "Marketplace";
            CantBuyMessageBox_Text =
                "Please, use a controller signed in with an account that " +
                "can buy games in order to unlock the full game.";
            // The only button label in both storage message boxes.
            OKMessageBox_Button = "OK";

            // Text for the trial version, which Globals.IsTrial detects through the Guide.
            DemoNotice1 =
                "The demo version is limited in the number of cards you can move.";
            DemoNotice2 = "Unlock the full game to remove this limitation.";
            UnlockFullGame = "Unlock Full Game";
            BestTimesDemoNotice1 = "Feature not available on the demo version.";

            // These labels match what Input maps each button to: Back undoes, the shoulder buttons
            // show aces, and X and Y move a card to a cell or a foundation.
            HelpController_Title = "GAME CONTROLS";
            HelpController_StickAndDPAD = "Move cursor";
            HelpController_Back = "Undo last move";
            HelpController_Start = "Menu";
            HelpController_LeftAndRightShoulder = "Show aces";
            HelpController_A = "Select card";
            HelpController_B = "Deselect card";
            HelpController_X = "Move card to cell";
            HelpController_Y = "Move card to foundation";
            HelpRulesLines = new string[17];
            HelpRulesMainTitle =
                "FREECELL SOLITAIRE RULES";
            HelpRulesLines[0] =
                "The goal of the game is to move all ";
            HelpRulesLines[1] =
                "the cards to the four foundations. If ";
            HelpRulesLines[2] =
                "no moves are possible, you have lost.";
            HelpRulesTitleFoundations =
                "Foundations";
            HelpRulesLines[3] =
                "The foundations can be built up by ";
            HelpRulesLines[4] =
                "suit from ace to king.";
            HelpRulesTitleCells =
                "Cells";
            HelpRulesLines[5] =
                "A cell can contain only one card.";
            HelpRulesLines[6] =
                "The card can be moved to a pile, an ";
            HelpRulesLines[7] =
                "empty pile, or a foundation.";
            HelpRulesTitleTableauPiles =
                "Tableau Piles";
            HelpRulesLines[8] =
                "The tableau piles can be built down ";
            HelpRulesLines[9] =
                "by rank and by alternate colors.";
            // The + only splits long literals across source lines; the compiler joins constant
            // strings into one.
            HelpRulesLines[10] =
                "The top card can be moved to a " +
                "pile, an empty pile, a foundation, or a cell.";
            HelpRulesLines[11] =
                "Complete or partial piles can be moved to a pile or an empty " +
                "pile if they are built down ";
            HelpRulesLines[12] =
                "by rank and by alternate colors, but only if there are enough " +
                "empty cells and empty piles ";
            HelpRulesLines[13] =
                "available to move the cards individually (you only have to " +
                "select the top card and the ";
            HelpRulesLines[14] =
                "destination pile, and the game will move all the possible " +
                "cards automatically).";

            // The programming credit and the first graphics credit copy this string, so they have
            // to be assigned after it.
            CreditsMenu_CreditAZS = "Tomas Ribera Lund";
            CreditsMenu_TitleGeneral =
                "Game Programming and Design:";
            CreditsMenu_CreditGeneral1 = CreditsMenu_CreditAZS;
            CreditsMenu_TitleGraphics =
                "Graphics:";
            CreditsMenu_CreditGraphics1 = CreditsMenu_CreditAZS;
            CreditsMenu_CreditGraphics2 = "Oliver Brandt";
            CreditsMenu_CreditGraphics3 = "Karel Sedlak";
            CreditsMenu_CreditGraphics4 = "Lena Horakova";
            CreditsMenu_TitleMusic =
                "Music:";
            CreditsMenu_CreditMusic1 = "Martin Colby";
        }
    }
}
