/*
 * Runs the game's menu screens. It tracks which screen is active (CurrentMenu), the selectable
 * items, the current selection and the panel size, and Update and Draw both read and write these
 * same fields. The Load… methods switch screens: each sets CurrentMenu, rebuilds or clears
 * MenuItems and sizes the panel in block rows and pixels, and Draw later derives the panel's
 * position from those sizes. Update reads button presses from Input, counting a press only on the
 * update it starts. It then moves the selection, runs the selected item's handler or calls another
 * Load… method, and writes settings into Globals.Options. DisableMenu sets CurrentMenu to None,
 * which makes Update and Draw return early until a Load… method runs again.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;

namespace PrineRen
{
    // Miembros métodos del "menú del juego".
    public class CGameMenu
    {
        // Colores.
        private Color ShadowColor = new Color(50, 50, 50);
        /// <summary>
        /// Default colour for body text. Inside Draw's menu-item loop, a local variable also named
        /// TextColor hides this field, so only code outside that loop uses the field's value.
        /// </summary>
        private Color TextColor = Color.LightBlue;
        /// <summary>
        /// Second text colour, used for headings and data values such as best-time entries, section
        /// titles and the controls-page title.
        /// </summary>
        private Color TextColor2 = new Color(221, 255, 150);
        private Color TextColorDisabled = Color.Gray;
        /// <summary>
        /// Used only for the three labels drawn over the rules image on the HelpRules screen.
        /// </summary>
        private Color HelpTagsTextColor = new Color(255, 200, 0);
        /// <summary>
        /// Black with alpha 220, so whatever is behind the panel still shows faintly through it.
        /// </summary>
        private Color PanelColor = new Color(Color.Black, 220);
        /// <summary>
        /// Offset in pixels of the drop shadow to the right and down. The small-font helpers divide
        /// it by 1.2, giving about 4.17 px.
        /// </summary>
        private const int ShadowDistance = 5;
        /// <summary>
        /// Gap between a button icon and its label. The controls help page also uses it to push the
        /// shoulder icons down.
        /// </summary>
        private const int SeparationBetweenButtonAndText = 10;
        /// <summary>
        /// Thumbnails in the background picker are scaled to 160 by 90 px, whatever the size of
        /// their source texture.
        /// </summary>
        private const int BackgroundThumbnailWidth = 160;
        private const int BackgroundThumbnailHeight = 90;
        /// <summary>
        /// This 40 px value serves several layout roles: the panel's inner margin, the pixel height
        /// of each block row when the panel rectangle is built, and the gap between background
        /// thumbnails.
        /// </summary>
        private const int ThumbnailSeparation = 40;

        /// <summary>
        /// Null until the title is first drawn. Draw then computes it from that frame's panel top
        /// and reuses the stored value afterwards.
        /// </summary>
        private int? TitleY = null;

        // Elementos del menú actual.
        private List<SMenuItem> MenuItems = new List<SMenuItem>();

        // Bloque Y en el que empiezan los elementos del menú.
        private int MenuItemsBlockY;

        // Bloque Y en el que comienza el panel del menú.
        private int PanelBlockY;

        // Altura en bloques del panel del menú.
        private int PanelBlockHeight;

        // Ancho en pixeles del panel del menú.
        private int PanelWidth;

        // Índice del elemento seleccionado en el menú.
        private int SelectedIndex;

        // Menú en el que quedó el juego.
        public ECurrentMenu MenuBeforeHiding;
        /// <summary>
        /// Holds the screen that was active when LoadOptionsMenu was last called. That is Main when
        /// coming from the main menu and Background when coming back from the background picker.
        /// </summary>
        public ECurrentMenu MenuBeforeOptions;

        // Menú actual.
        public ECurrentMenu CurrentMenu;

        // Contador para no repetir input tan rápidamente.
        private int MenuWaitToRepeatKeyCounter;

        /// <summary>
        /// Static, so the exit wait in Update can poll it. It holds the select-sound instance
        /// created when exit is confirmed.
        /// </summary>
        public static SoundEffectInstance LastPlayingSound;

        /// <summary>
        /// While true, Update skips all input and only waits for LastPlayingSound to finish before
        /// closing the game.
        /// </summary>
        private bool WaitingSoundToExit;

        // Ángulo de la animación del elemento seleccionado.
        private double AnimationAngle;

        // Ancho del texto más largo de las opciones que muestran un valor.
        private int LongestOptionWithValueStringWidth;

        // Posición del cursor en el menú de fondos.
        private int BackgroundMenuSelectedX;
        /// <summary>
        /// Column (X, the array's dimension 0) and row (Y, dimension 1) of the highlighted cell in
        /// Textures.Backgrounds.
        /// </summary>
        private int BackgroundMenuSelectedY;

        // Indica si en el menú de felicitaciones se logró un nuevo mejor tiempo.
        private bool CongratulationsMenuNewBestTime;

        // Textos del menú NotEnoughEmptyPlaces.
        private string NotEnoughEmptyPlacesMenuText1;
        /// <summary>
        /// Formatted once by LoadNotEnoughEmptyPlacesMenu. Draw only prints them, so the numbers
        /// they contain stay fixed while the screen is open.
        /// </summary>
        private string NotEnoughEmptyPlacesMenuText2;

        // Aplica el movimiento que hay que hacerle a los elementos animados del menú.
        public void UpdateAnimation()
        {
            // Subtracting 2π keeps the angle small without changing its sine. Draw uses the angle
            // only through Math.Sin, so the sway continues smoothly across the wrap.
            AnimationAngle += Constants.AnimationAngleVelocity;
            if (AnimationAngle > System.Math.PI * 2)
                AnimationAngle -= System.Math.PI * 2;
        }

        // Actualiza el menú.
        public void Update()
        {
            // The animation advances even when no menu is shown or while waiting to exit.
            UpdateAnimation();

            if (WaitingSoundToExit)
            {
                // A null, disposed or stopped instance all count as finished.
                // MainMenu_ExitEventHandler sets the flag without creating an instance, so on that
                // path whatever LastPlayingSound currently holds decides how long the wait lasts.
                if (LastPlayingSound == null || LastPlayingSound.IsDisposed || LastPlayingSound.State == SoundState.Stopped)
                {
                    // Clears to black and presents that frame before Exit, so the last thing on
                    // screen is black rather than the menu.
                    Globals.GameInstance.GraphicsDevice.Clear(Color.Black);
                    Globals.GameInstance.GraphicsDevice.Present();
                    Globals.GameInstance.Exit();
                }

                // Returns on every update while waiting, so no menu input is handled once exit has
                // begun.
                return;
            }

            // Si no hay menú en pantalla entonces ignoro la solicitud de actualizar lo que se muestra del menú.
            if (CurrentMenu == ECurrentMenu.None)
                return;
            
            // Lógica común a todos los menús que tienen la selección de elementos del menú actuales.
            if (MenuItems.Count > 0)
            {
                // Only these three screens use MenuItems as a vertical list. The other screens
                // have no items and handle their own keys in the switch below.
                if (CurrentMenu == ECurrentMenu.Main || CurrentMenu == ECurrentMenu.Options || CurrentMenu == ECurrentMenu.AskIfMoveOnlyOne)
                {
                    // Up and Down are ignored while Left or Right is held, so holding Left or
                    // Right on the Options screen does not also move the selection.
                    if (!Input.PressedState.MenuLeft && !Input.PressedState.MenuRight)
                    {
                        // A press counts only when the button is down now and was not down in the
                        // previous state, so it fires once per press and holding does not repeat.
                        if (Input.PressedState.MenuUp && Input.PreviousPressedState.MenuUp != Input.PressedState.MenuUp)
                        {
                            // Moves up with wrap-around, and if it lands on a disabled item it
                            // steps once more and wraps again. Example: with four items, index 0
                            // and item 3 disabled, the index goes to -1, wraps to 3, skips to 2.
                            SelectedIndex--;
                            if (SelectedIndex < 0)
                                SelectedIndex = MenuItems.Count - 1;
                            if (MenuItems[SelectedIndex].Disabled)
                                SelectedIndex--;
                            if (SelectedIndex < 0)
                                SelectedIndex = MenuItems.Count - 1;

                            Sounds.MenuMove.Play();
                            // Returning here stops the same update from also activating an item in
                            // the switch below.
                            return;
                        }
                        else if (Input.PressedState.MenuDown && Input.PreviousPressedState.MenuDown != Input.PressedState.MenuDown)
                        {
                            // Mirror of the upward case. Example: with four items at index 3 and
                            // item 0 disabled, the index goes to 4, wraps to 0, skips to 1.
                            SelectedIndex++;
                            if (SelectedIndex > MenuItems.Count - 1)
                                SelectedIndex = 0;
                            if (MenuItems[SelectedIndex].Disabled)
                                SelectedIndex++;
                            if (SelectedIndex > MenuItems.Count - 1)
                                SelectedIndex = 0;

                            Sounds.MenuMove.Play();
                            return;
                        }
                    }
                }
            }

            // Lógica propia de cada menú.
            switch (CurrentMenu)
            {
                // Main: (MENÚ DE INICIO).
                case ECurrentMenu.Main:
                    // Actualizo el menú en función de si el juego es trial o no.
                    SetMainMenuAccordingToIsTrial();

                    // Si presiona START o B para regresar al juego, lo mando a jugar, pero si no hay juego, me quedo en este menú.
                    if ((Input.PressedState.MenuStart && Input.PreviousPressedState.MenuStart != Input.PressedState.MenuStart)
                        || (Input.PressedState.MenuBOrBack && Input.PreviousPressedState.MenuBOrBack != Input.PressedState.MenuBOrBack))
                        if (Gameplay.GameplayState != EGameplayState.NoGame)
                        {
                            Sounds.MenuSelect.Play();
                            // The continue handler only calls DisableMenu, so gameplay picks up
                            // exactly where it was left.
                            MainMenu_ContinueGameEventHandler();
                        }

                    // Espero a que presione A.
                    if (Input.PressedState.MenuA && Input.PreviousPressedState.MenuA != Input.PressedState.MenuA)
                        MenuItems[SelectedIndex].Execute();
                    break;

                // AskIfMoveOnlyOne:
                case ECurrentMenu.AskIfMoveOnlyOne:
                    // Espero a que presione A.
                    if (Input.PressedState.MenuA && Input.PreviousPressedState.MenuA != Input.PressedState.MenuA)
                        MenuItems[SelectedIndex].Execute();
                    // Espero a que presione BACK u B.
                    if (Input.PressedState.MenuBOrBack && Input.PreviousPressedState.MenuBOrBack != Input.PressedState.MenuBOrBack)
                    {
                        Sounds.MenuSelect.Play();
                        // Cancelling just hides the menu without calling Gameplay.PerformMovement,
                        // so no move is made.
                        DisableMenu();
                    }
                    break;

                // NewGameConfirmation:
                case ECurrentMenu.NewGameConfirmation:
                    // Espero a que presione A.
                    if (Input.PressedState.MenuA && Input.PreviousPressedState.MenuA != Input.PressedState.MenuA)
                    {
                        Sounds.MenuSelect.Play();
                        // Starts a fresh game and hides the menu, so gameplay shows the new deal.
                        NewGame_EventHandler();
                    }
                    // Espero a que presione BACK u B para regresar al menú anterior.
                    if (Input.PressedState.MenuBOrBack && Input.PreviousPressedState.MenuBOrBack != Input.PressedState.MenuBOrBack)
                    {
                        Sounds.MenuSelect.Play();
                        // The main menu is rebuilt with the gameplay state unchanged, so it still
                        // offers the Continue item.
                        LoadMainMenu();
                    }
                    break;

                // ExitConfirmation:
                case ECurrentMenu.ExitConfirmation:
                    // Espero a que presione A.
                    if (Input.PressedState.MenuA && Input.PreviousPressedState.MenuA != Input.PressedState.MenuA)
                    {
                        // A separate instance is created instead of calling Play on the effect
                        // directly, so the exit wait at the top of Update can poll its State and
                        // close the game only after the sound ends.
                        LastPlayingSound = Sounds.MenuSelect.CreateInstance();
                        LastPlayingSound.Play();
                        WaitingSoundToExit = true;
                    }
                    // Espero a que presione BACK u B para regresar al menú anterior.
                    if (Input.PressedState.MenuBOrBack && Input.PreviousPressedState.MenuBOrBack != Input.PressedState.MenuBOrBack)
                    {
                        Sounds.MenuSelect.Play();
                        // Returning leaves the current game intact, so the rebuilt main menu still
                        // has Continue.
                        LoadMainMenu();
                    }
                    break;

                // Congratulations:
                case ECurrentMenu.Congratulations:
                    // Espero a que presione A, BACK u B.
                    if ((Input.PressedState.MenuA && Input.PreviousPressedState.MenuA != Input.PressedState.MenuA)
                        || (Input.PressedState.MenuBOrBack && Input.PreviousPressedState.MenuBOrBack != Input.PressedState.MenuBOrBack))
                    {
                        Sounds.MenuSelect.Play();
                        Gameplay.GameplayState = EGameplayState.NoGame; // Esto para que se ponga el menú de inicio y no me deje reanudar el mismo juego ganado.
                        // Because the state was set to NoGame just before, LoadMainMenu leaves out
                        // Continue, and Draw pins the panel at row 8 under the title.
                        LoadMainMenu();
                    }
                    break;

                // NotEnoughEmptyPlaces:
                case ECurrentMenu.NotEnoughEmptyPlaces:
                    // Espero a que presione A, BACK o B para regresar al juego.
                    if ((Input.PressedState.MenuA && Input.PreviousPressedState.MenuA != Input.PressedState.MenuA)
                        || (Input.PressedState.MenuBOrBack && Input.PreviousPressedState.MenuBOrBack != Input.PressedState.MenuBOrBack))
                    {
                        Sounds.MenuSelect.Play();
                        // Only hides the menu. The text built at load time is left in the fields
                        // until the next load overwrites it.
                        DisableMenu();
                    }
                    break;

                // NoMoves:
                case ECurrentMenu.NoMoves:
                    // Espero a que presione A u Y.
                    if ((Input.PressedState.MenuA && Input.PreviousPressedState.MenuA != Input.PressedState.MenuA)
                        || (Input.PressedState.Undo && Input.PreviousPressedState.Undo != Input.PressedState.Undo))
                    {
                        Sounds.MenuSelect.Play();
                        DisableMenu();
                        // The menu is hidden first and then Gameplay.RestoreUndo takes back the
                        // last move. A and the Undo button have the same effect here.
                        Gameplay.RestoreUndo();
                    }
                    // Espero a que presione X.
                    if (Input.PressedState.MenuX && Input.PreviousPressedState.MenuX != Input.PressedState.MenuX)
                    {
                        Sounds.MenuSelect.Play();
                        // Setting NoGame before LoadMainMenu ends the stuck game: the main menu is
                        // built without Continue and is drawn in its title layout.
                        Gameplay.GameplayState = EGameplayState.NoGame;
                        LoadMainMenu();
                    }
                    break;
                
                // Options:
                case ECurrentMenu.Options:
                    // Espero a que presione A.
                    if (Input.PressedState.MenuA && Input.PreviousPressedState.MenuA != Input.PressedState.MenuA)
                        MenuItems[SelectedIndex].Execute();

                    // Espero a que presione BACK u B para regresar al menú anterior.
                    if (Input.PressedState.MenuBOrBack && Input.PreviousPressedState.MenuBOrBack != Input.PressedState.MenuBOrBack)
                    {
                        Sounds.MenuSelect.Play();
                        // Pressing B does the same as choosing the Back item: options are saved
                        // and the main menu is loaded.
                        OptionsMenu_BackAndSaveEventHandler();
                    }

                    // Lógica propia de cada opción que permita modificarla.
                    if (MenuWaitToRepeatKeyCounter > 0)
                        MenuWaitToRepeatKeyCounter--;
                    // These indices follow the item order in LoadOptionsMenu: 1 sound volume, 2
                    // music volume, 3 automatic moves, 4 cursor animation, 5 vibration. Items 0
                    // and 6 act only through A.
                    switch (SelectedIndex)
                    {
                        case 1:
                        case 2:
                            // Acts on a fresh press, or on a held key once the repeat counter has
                            // run down.
                            if (Input.PressedState.MenuLeft)
                                if (Input.PreviousPressedState.MenuLeft != Input.PressedState.MenuLeft
                                    || (Input.PreviousPressedState.MenuLeft == Input.PressedState.MenuLeft && MenuWaitToRepeatKeyCounter == 0))
                                {
                                    // A fresh press sets the long pause and each repeat sets the
                                    // short one. Example: holding Left from 5 bars drops to 4 at
                                    // once, then to 3 after the long pause runs out, then one bar
                                    // per short pause down to 0.
                                    MenuWaitToRepeatKeyCounter = (Input.PreviousPressedState.MenuLeft != Input.PressedState.MenuLeft ? Constants.MenuWaitToRepeatKeyLongPause : Constants.MenuWaitToRepeatKeyShortPause);
                                    // Each volume stops at 0. At the limit no sound plays, but the
                                    // counter is still reset and the volumes reapplied.
                                    if (SelectedIndex == 1 && Globals.Options.SoundVolumeBars > 0)
                                    {
                                        Globals.Options.SoundVolumeBars--;
                                        Sounds.MenuMove.Play();
                                    }
                                    if (SelectedIndex == 2 && Globals.Options.MusicVolumeBars > 0)
                                    {
                                        Globals.Options.MusicVolumeBars--;
                                        Sounds.MenuMove.Play();
                                    }
                                    // Both volumes are reapplied from Globals.Options after every
                                    // accepted press, so a change is heard at once, including in
                                    // the MenuMove sound just played.
                                    SoundEffect.MasterVolume = Globals.Options.SoundVolumeFactor;
                                    MediaPlayer.Volume = Globals.Options.MusicVolumeFactor;
                                    // Returns so the Right check below cannot also run in the same
                                    // update.
                                    return;
                                }
                            if (Input.PressedState.MenuRight)
                                if (Input.PreviousPressedState.MenuRight != Input.PressedState.MenuRight
                                    || (Input.PreviousPressedState.MenuRight == Input.PressedState.MenuRight && MenuWaitToRepeatKeyCounter == 0))
                                {
                                    MenuWaitToRepeatKeyCounter = (Input.PreviousPressedState.MenuRight != Input.PressedState.MenuRight ? Constants.MenuWaitToRepeatKeyLongPause : Constants.MenuWaitToRepeatKeyShortPause);
                                    // Upper limit is Constants.TotalVolumeBars, the same count of
                                    // bars Draw shows.
                                    if (SelectedIndex == 1 && Globals.Options.SoundVolumeBars < Constants.TotalVolumeBars)
                                    {
                                        Globals.Options.SoundVolumeBars++;
                                        Sounds.MenuMove.Play();
                                    }
                                    if (SelectedIndex == 2 && Globals.Options.MusicVolumeBars < Constants.TotalVolumeBars)
                                    {
                                        Globals.Options.MusicVolumeBars++;
                                        Sounds.MenuMove.Play();
                                    }
                                    SoundEffect.MasterVolume = Globals.Options.SoundVolumeFactor;
                                    MediaPlayer.Volume = Globals.Options.MusicVolumeFactor;
                                    return;
                                }
                            break;

                        case 3:
                            // The three on/off options flip only on a fresh Left or Right press,
                            // and holding does not repeat. Pressing A on these items also flips
                            // them, through their handlers.
                            if ((Input.PressedState.MenuLeft && Input.PreviousPressedState.MenuLeft != Input.PressedState.MenuLeft)
                                || (Input.PressedState.MenuRight && Input.PreviousPressedState.MenuRight != Input.PressedState.MenuRight))
                            {
                                Sounds.MenuSelect.Play();
                                Globals.Options.AutomaticMovesEnabled = !Globals.Options.AutomaticMovesEnabled;
                                return;
                            }
                            break;

                        case 4:
                            if ((Input.PressedState.MenuLeft && Input.PreviousPressedState.MenuLeft != Input.PressedState.MenuLeft)
                                || (Input.PressedState.MenuRight && Input.PreviousPressedState.MenuRight != Input.PressedState.MenuRight))
                            {
                                Sounds.MenuSelect.Play();
                                Globals.Options.CursorAnimationEnabled = !Globals.Options.CursorAnimationEnabled;
                                return;
                            }
                            break;

                        case 5:
                            if ((Input.PressedState.MenuLeft && Input.PreviousPressedState.MenuLeft != Input.PressedState.MenuLeft)
                                || (Input.PressedState.MenuRight && Input.PreviousPressedState.MenuRight != Input.PressedState.MenuRight))
                            {
                                Sounds.MenuSelect.Play();
                                Globals.Options.VibrationEnabled = !Globals.Options.VibrationEnabled;
                                return;
                            }
                            break;
                    }
                    break;

                // Background:
                case ECurrentMenu.Background:
                    // Espero a que presione A.
                    if (Input.PressedState.MenuA && Input.PreviousPressedState.MenuA != Input.PressedState.MenuA)
                    {
                        Sounds.MenuSelect.Play();
                        // Texture and FileName are copied from the same grid cell, so the two
                        // settings always describe the same background.
                        Globals.Options.BackgroundTexture = Textures.Backgrounds[BackgroundMenuSelectedX, BackgroundMenuSelectedY].Texture;
                        Globals.Options.BackgroundFileName = Textures.Backgrounds[BackgroundMenuSelectedX, BackgroundMenuSelectedY].FileName;
                        // Passing false keeps SelectedIndex, so the Options cursor stays on the
                        // select-background item. MenuBeforeOptions becomes Background here.
                        LoadOptionsMenu(false);
                    }

                    // Espero a que presione BACK u B.
                    if (Input.PressedState.MenuBOrBack && Input.PreviousPressedState.MenuBOrBack != Input.PressedState.MenuBOrBack)
                    {
                        Sounds.MenuSelect.Play();
                        LoadOptionsMenu(false);
                    }

                    // Aumento u disminuyo las cordenadas del curso.
                    if ((Input.PressedState.MenuLeft && Input.PreviousPressedState.MenuLeft != Input.PressedState.MenuLeft) && BackgroundMenuSelectedX > 0)
                    {
                        Sounds.MenuMove.Play();
                        BackgroundMenuSelectedX--;
                    }
                    else if ((Input.PressedState.MenuRight && Input.PreviousPressedState.MenuRight != Input.PressedState.MenuRight) && BackgroundMenuSelectedX < Textures.Backgrounds.GetUpperBound(0))
                    {
                        Sounds.MenuMove.Play();
                        BackgroundMenuSelectedX++;
                    }
                    else if ((Input.PressedState.MenuUp && Input.PreviousPressedState.MenuUp != Input.PressedState.MenuUp) && BackgroundMenuSelectedY > 0)
                    {
                        Sounds.MenuMove.Play();
                        BackgroundMenuSelectedY--;
                    }
                    else if ((Input.PressedState.MenuDown && Input.PreviousPressedState.MenuDown != Input.PressedState.MenuDown) && BackgroundMenuSelectedY < Textures.Backgrounds.GetUpperBound(1))
                    {
                        Sounds.MenuMove.Play();
                        BackgroundMenuSelectedY++;
                    }
                    break;

                // Credits:
                case ECurrentMenu.Credits:
                    // Espero a que presione BACK u B.
                    if (Input.PressedState.MenuBOrBack && Input.PreviousPressedState.MenuBOrBack != Input.PressedState.MenuBOrBack)
                    {
                        Sounds.MenuSelect.Play();
                        LoadMainMenu();
                    }
                    break;

                // BestTimes:
                case ECurrentMenu.BestTimes:
                    // Espero a que presione BACK u B.
                    if (Input.PressedState.MenuBOrBack && Input.PreviousPressedState.MenuBOrBack != Input.PressedState.MenuBOrBack)
                    {
                        Sounds.MenuSelect.Play();
                        LoadMainMenu();
                    }
                    break;

                // HelpControls:
                case ECurrentMenu.HelpControls:
                    // Espero a que presione A.
                    if (Input.PressedState.MenuA && Input.PreviousPressedState.MenuA != Input.PressedState.MenuA)
                    {
                        Sounds.MenuSelect.Play();
                        // On the controls page A goes forward to the rules page and B goes back to
                        // the main menu, so the two help pages form a short chain.
                        LoadHelpRulesMenu();
                    }

                    // Espero a que presione BACK u B para regresar al menú anterior.
                    if (Input.PressedState.MenuBOrBack && Input.PreviousPressedState.MenuBOrBack != Input.PressedState.MenuBOrBack)
                    {
                        Sounds.MenuSelect.Play();
                        LoadMainMenu();
                    }
                    break;

                // HelpRules:
                case ECurrentMenu.HelpRules:
                    // Espero a que presione A.
                    if (Input.PressedState.MenuA && Input.PreviousPressedState.MenuA != Input.PressedState.MenuA)
                    {
                        Sounds.MenuSelect.Play();
                        // On the rules page A leaves to the main menu and B steps back to the
                        // controls page.
                        LoadMainMenu();
                    }

                    // Espero a que presione BACK u B para regresar al menú anterior.
                    if (Input.PressedState.MenuBOrBack && Input.PreviousPressedState.MenuBOrBack != Input.PressedState.MenuBOrBack)
                    {
                        Sounds.MenuSelect.Play();
                        LoadHelpControlsMenu();
                    }
                    break;
                
                // DemoAdForHighScores:
                case ECurrentMenu.DemoAdForHighScores:
                    // Si me convertí en Full, vuelvo al menú de inicio.
                    if (!Globals.IsTrial)
                    {
                        // This check runs before any input, so once the game becomes the full
                        // version this screen leaves by itself on the next update.
                        LoadMainMenu();
                        break;
                    }

                    // Espero a que presione A.
                    if (Input.PressedState.MenuA && Input.PreviousPressedState.MenuA != Input.PressedState.MenuA)
                    {
                        Sounds.MenuSelect.Play();
                        // ShowBuy opens the marketplace or, if that throws, an error message box.
                        // The ad screen stays open in both cases.
                        ShowBuy();
                    }

                    // Espero a que presione B para regresar al menú de inicio.
                    if (Input.PressedState.MenuB && Input.PreviousPressedState.MenuB != Input.PressedState.MenuB)
                    {
                        // This screen reads MenuB rather than MenuBOrBack, so only B returns here.
                        Sounds.MenuSelect.Play();
                        LoadMainMenu();
                    }
                    break;

                // DemoAdForMovementLimit:
                case ECurrentMenu.DemoAdForMovementLimit:
                    // Si me convertí en Full, regreso al juego.
                    if (!Globals.IsTrial)
                    {
                        // After unlocking, the menu hides and the same game continues.
                        DisableMenu();
                        break;
                    }

                    // Espero a que presione A.
                    if (Input.PressedState.MenuA && Input.PreviousPressedState.MenuA != Input.PressedState.MenuA)
                    {
                        Sounds.MenuSelect.Play();
                        ShowBuy();
                    }

                    // Espero a que presione B para regresar al menú de inicio.
                    if (Input.PressedState.MenuB && Input.PreviousPressedState.MenuB != Input.PressedState.MenuB)
                    {
                        Sounds.MenuSelect.Play();
                        // Setting NoGame before LoadMainMenu leaves out Continue, so the game that
                        // hit the trial limit cannot be resumed.
                        Gameplay.GameplayState = EGameplayState.NoGame;
                        LoadMainMenu();
                    }
                    break;
            }
        }

        // Muestra un string con la sombra del color dado.
        public void DrawStringWithShadow(SpriteBatch MySpriteBatch, string Text, Vector2 Location, Color TextColor)
        {
            // All normal-size text is drawn 3 px below the requested Y. The shadow is drawn first,
            // offset by 5,5 in ShadowColor, so the text drawn after it lands on top.
            Location.Y = Location.Y + 3;
            MySpriteBatch.DrawString(Textures.MenuSpriteFont, Text, Location + new Vector2(ShadowDistance, ShadowDistance), ShadowColor);
            MySpriteBatch.DrawString(Textures.MenuSpriteFont, Text, Location, TextColor);
        }

        // Muestra un string con la sombra del color dado pero con separación monospaced (un tamaño monospaced (NumberWidth) por cada número).
        public void DrawStringWithShadowMonospaced(SpriteBatch MySpriteBatch, string Text, Vector2 Location, Color TextColor, int NumberWidth)
        {
            Location.Y = Location.Y + 3;
            // Same two passes as DrawStringWithShadow, but through Gameplay.DrawStringMonospaced
            // with NumberWidth as the character cell, so columns of times and ranks keep a fixed
            // width.
            Gameplay.DrawStringMonospaced(MySpriteBatch, Textures.MenuSpriteFont, Text, Location + new Vector2(ShadowDistance, ShadowDistance), NumberWidth, ShadowColor);
            Gameplay.DrawStringMonospaced(MySpriteBatch, Textures.MenuSpriteFont, Text, Location, NumberWidth, TextColor);
        }

        // Muestra un string con la sombra del color dado en negrita.
        public void DrawStringWithShadowBold(SpriteBatch MySpriteBatch, string Text, Vector2 Location, Color TextColor)
        {
            // Bold counterpart of DrawStringWithShadow. It uses the same 3 px nudge and 5 px
            // shadow but the bold font.
            Location.Y = Location.Y + 3;
            MySpriteBatch.DrawString(Textures.MenuBoldSpriteFont, Text, Location + new Vector2(ShadowDistance, ShadowDistance), ShadowColor);
            MySpriteBatch.DrawString(Textures.MenuBoldSpriteFont, Text, Location, TextColor);
        }

        // Muestra un string con la sombra del color dado centrado donde el parámetro Location indica solo la coordenada x de la línea central de centrado.
        public void DrawStringWithShadowCenteredInPoint(SpriteBatch MySpriteBatch, string Text, Vector2 Location, Color TextColor)
        {
            // Moves left by half the measured width, rounded by Convert.ToInt32. Example: a 200 px
            // string centred at X 640 starts at 540. Y is passed on unchanged and gets the usual 3
            // px nudge.
            Location.X = Location.X - Convert.ToInt32(Textures.MenuSpriteFont.MeasureString(Text).X / 2);
            DrawStringWithShadow(MySpriteBatch, Text, Location, TextColor);
        }

        // Muestra un string con la sombra del color dado con tamaño de texto pequeño.
        public void DrawSmallStringWithShadow(SpriteBatch MySpriteBatch, string Text, Vector2 Location, Color TextColor)
        {
            // Small text gets no 3 px nudge. Its shadow offset is 5 / 1.2 (an int divided by a
            // double), about 4.17 px.
            MySpriteBatch.DrawString(Textures.MenuSmallSpriteFont, Text, Location + new Vector2((float)(ShadowDistance / 1.2), (float)(ShadowDistance / 1.2)), ShadowColor);
            MySpriteBatch.DrawString(Textures.MenuSmallSpriteFont, Text, Location, TextColor);
        }

        // Muestra un string con la sombra del color dado con tamaño de texto pequeño en negrita.
        public void DrawSmallStringWithShadowBold(SpriteBatch MySpriteBatch, string Text, Vector2 Location, Color TextColor)
        {
            MySpriteBatch.DrawString(Textures.MenuSmallBoldSpriteFont, Text, Location + new Vector2((float)(ShadowDistance / 1.2), (float)(ShadowDistance / 1.2)), ShadowColor);
            MySpriteBatch.DrawString(Textures.MenuSmallBoldSpriteFont, Text, Location, TextColor);
        }

        // Muestra un string con la sombra del color dado con tamaño de texto pequeño centrado donde el parámetro Location indica solo la coordenada x de la línea central de centrado.
        public void DrawSmallStringWithShadowCenteredInPoint(SpriteBatch MySpriteBatch, string Text, Vector2 Location, Color TextColor)
        {
            // Same centring as DrawStringWithShadowCenteredInPoint, but measured with the small
            // font so the offset matches what is drawn.
            Location.X = Location.X - Convert.ToInt32(Textures.MenuSmallSpriteFont.MeasureString(Text).X / 2);
            DrawSmallStringWithShadow(MySpriteBatch, Text, Location, TextColor);
        }

        // Muestra un bullet pequeño con sombra del color dado.
        public void DrawSmallBulletWithShadow(SpriteBatch MySpriteBatch, Vector2 Location, Color BulletColor)
        {
            // Moves the bullet 11 px below the given Y. HelpRules passes the same Y as the line of
            // text that follows it, shifted 5 px to the right.
            Location.Y = Location.Y + 11;
            MySpriteBatch.Draw(Textures.Bullet, Location + new Vector2((float)(ShadowDistance / 1.2), (float)(ShadowDistance / 1.2)), ShadowColor);
            MySpriteBatch.Draw(Textures.Bullet, Location, BulletColor);
        }

        // Retorna el ancho del string más largo de los parámetros Texts.
        public int GetLongestStringWidth(params string[] Texts)
        {
            // Measures each string and keeps the widest, rounding the float width with
            // Convert.ToInt32. With no arguments the result is 0.
            float MaxSize = 0;
            foreach (string Text in Texts)
                if (Textures.MenuSpriteFont.MeasureString(Text).X > MaxSize)
                    MaxSize = Textures.MenuSpriteFont.MeasureString(Text).X;
            return Convert.ToInt32(MaxSize);
        }
        
        // Muestra un botón y de la derecha su texto asociado.
        public void DrawButtonWithString(SpriteBatch MySpriteBatch, Texture2D ButtonTexture, string Text, bool Disabled, Vector2 Location)
        {
            // Only ButtonA has a disabled image, swapped for Textures.ButtonA_BN. Other buttons
            // keep their texture, though their label still turns gray when Disabled is true.
            if (ButtonTexture == Textures.ButtonA)
                if (Disabled)
                    ButtonTexture = Textures.ButtonA_BN;
            MySpriteBatch.Draw(ButtonTexture, Location, Color.White);
            // The label starts at the button's own width plus 10 px, and is gray when disabled or
            // white otherwise.
            DrawStringWithShadow(MySpriteBatch, Text, Location + new Vector2(ButtonTexture.Width + SeparationBetweenButtonAndText, 0), (Disabled ? TextColorDisabled : Color.White));
        }

        // Retorna el ancho tanto del botón como de su texto a la derecha.
        public int GetButtonWithStringWidth(string Text)
        {
            // Total width is text width + 10 + ButtonA.Width, whichever button is drawn. Example:
            // a 120 px label with a 40 px ButtonA gives 170.
            return Convert.ToInt32(Textures.MenuSpriteFont.MeasureString(Text).X) + SeparationBetweenButtonAndText + Textures.ButtonA.Width;
        }

        // Muestra el menú actual.
        public void Draw(SpriteBatch MySpriteBatch)
        {
            // Si no me mostrar en pantalla ninguno de los menúes, me salgo.
            if (CurrentMenu == ECurrentMenu.None)
                return;
            // Centres the panel in 18 block rows using integer division: a height of 7 gives (18 -
            // 7) / 2 = 5. The main menu with no game is pinned at row 8, and the title goes in the
            // space above it.
            PanelBlockY = (18 - PanelBlockHeight) / 2;
            if (Gameplay.GameplayState == EGameplayState.NoGame && CurrentMenu == ECurrentMenu.Main)
                PanelBlockY = 8;

            // Muestro el fondo del menú.
            Rectangle PanelRectangle = new Rectangle((Constants.ScreenWidth - (PanelWidth + ThumbnailSeparation * 2)) / 2, Globals.Block2PixelY(PanelBlockY) - ThumbnailSeparation / 2, PanelWidth + ThumbnailSeparation * 2, PanelBlockHeight * ThumbnailSeparation + ThumbnailSeparation);
            // Stretches the White texture over the rectangle and tints it with the translucent
            // PanelColor.
            MySpriteBatch.Draw(Textures.White, PanelRectangle, PanelColor);

            // Dibujo el título del juego.
            if (Gameplay.GameplayState == EGameplayState.NoGame && CurrentMenu == ECurrentMenu.Main)
            {
                // Computed only once: it centres the title vertically between the top of the
                // screen and the panel top, and later frames reuse the stored value.
                if (!TitleY.HasValue)
                    TitleY = (PanelRectangle.Y - Textures.Title.Height) / 2;
                MySpriteBatch.Draw(Textures.Title, new Vector2((Constants.ScreenWidth - Textures.Title.Width) / 2, TitleY.Value), Color.White);

            }

            // Recorro todos los elementos del menú y me los guardo en variables auxiliares de mostrado para no tener que repetir lo mismo más adelante cuando tenga que mostrarlos.
            for (int i = 0; i < MenuItems.Count; i++)
            {
                // Each item takes one block row, counted from the panel's top row plus
                // MenuItemsBlockY. Every loader that adds items sets MenuItemsBlockY to 0.
                int Block = PanelBlockY + MenuItemsBlockY + i;
                // This local hides the TextColor field for the rest of the loop, so list items
                // start white rather than in the field's colour.
                Color TextColor = Color.White;
                if (i == SelectedIndex)
                    TextColor = new Color(255, 200, 0);
                // Disabled wins over selected, so a disabled item is gray even when the index is
                // on it.
                if (MenuItems[i].Disabled)
                    TextColor = TextColorDisabled;
                string strText = MenuItems[i].Text;
                // Centres using the same font the item will be drawn in: bold for the selected
                // item, regular for the others. This keeps each line centred despite the different
                // widths.
                Vector2 DrawMenuTextCoordinates = new Vector2((Constants.ScreenWidth - Convert.ToInt32((i == SelectedIndex ? Textures.MenuBoldSpriteFont : Textures.MenuSpriteFont).MeasureString(strText).X)) / 2,
                    Globals.Block2PixelY(Block));
                // Options labels are left-aligned 40 px inside the panel, so their values can form
                // a column to the right.
                if (CurrentMenu == ECurrentMenu.Options)
                    DrawMenuTextCoordinates.X = (PanelRectangle.Left + ThumbnailSeparation);
                // The selected item sways sideways by up to Constants.MenuAnimationRadius px,
                // following sin(AnimationAngle).
                if (i == SelectedIndex)
                    DrawMenuTextCoordinates.X += (float)(Math.Sin(AnimationAngle) * Constants.MenuAnimationRadius);

                if (i == SelectedIndex)
                    DrawStringWithShadowBold(MySpriteBatch, strText, DrawMenuTextCoordinates, TextColor);
                else
                    DrawStringWithShadow(MySpriteBatch, strText, DrawMenuTextCoordinates, TextColor);

                // Si estoy en el menú de opciones, muestro los valores de las opciones.
                if (CurrentMenu == ECurrentMenu.Options)
                {
                    // The values column starts at panel X + 80 plus the widest value label. The
                    // panel is PanelWidth + 80 wide, and PanelWidth is 40 + that label width + the
                    // bar width, so the bars end exactly 40 px before the panel's right edge.
                    int XOptionValues = PanelRectangle.X + ThumbnailSeparation * 2 + LongestOptionWithValueStringWidth;
                    if (i == 1 || i == 2)
                    {
                        // Each bar is a bold "I" spaced by the regular font's "I" width. This is
                        // the same width LoadOptionsMenu uses when it reserves space for the bars.
                        int MediumLetterWidth = Convert.ToInt32(Textures.MenuSpriteFont.MeasureString("I").X);
                        for (int j = 1; j <= Constants.TotalVolumeBars; j++)
                        {
                            Color MyColor;
                            // Bars 1 up to the current level are green and the rest gray. Example:
                            // with 3 sound bars set, j = 1 to 3 draw green and every later j draws
                            // gray.
                            if (i == 1)
                                MyColor = (j > Globals.Options.SoundVolumeBars ? TextColorDisabled : Color.LightGreen);
                            else
                                MyColor = (j > Globals.Options.MusicVolumeBars ? TextColorDisabled : Color.LightGreen);
                            DrawStringWithShadowBold(MySpriteBatch, "I", new Vector2(XOptionValues + (j - 1) * MediumLetterWidth, Globals.Block2PixelY(Block)), MyColor);

                        }
                    }
                    // Each toggle shows the Enabled or Disabled text from Texts, depending on its
                    // flag in Globals.Options.
                    if (i == 3)
                        DrawStringWithShadow(MySpriteBatch, (Globals.Options.AutomaticMovesEnabled ? Texts.OptionsMenu_Enabled : Texts.OptionsMenu_Disabled), new Vector2(XOptionValues, Globals.Block2PixelY(Block)), Color.White);
                    if (i == 4)
                        DrawStringWithShadow(MySpriteBatch, (Globals.Options.CursorAnimationEnabled ? Texts.OptionsMenu_Enabled : Texts.OptionsMenu_Disabled), new Vector2(XOptionValues, Globals.Block2PixelY(Block)), Color.White);
                    if (i == 5)
                        DrawStringWithShadow(MySpriteBatch, (Globals.Options.VibrationEnabled ? Texts.OptionsMenu_Enabled : Texts.OptionsMenu_Disabled), new Vector2(XOptionValues, Globals.Block2PixelY(Block)), Color.White);
                }
            }

            // Si estoy en el menú de fondos, muestro la lista de fondos.
            if (CurrentMenu == ECurrentMenu.Background)
            {
                // Goes through rows first and columns inside them. x indexes dimension 0 and y
                // dimension 1, matching how Update moves the cursor.
                for (int y = 0; y <= Textures.Backgrounds.GetUpperBound(1); y++)
                    for (int x = 0; x <= Textures.Backgrounds.GetUpperBound(0); x++)
                    {
                        Texture2D Texture;
                        // Uses the full texture when a cell has no thumbnail. Either one is scaled
                        // into the 160 by 90 cell.
                        if (Textures.Backgrounds[x, y].ThumbnailTexture == null)
                            Texture = Textures.Backgrounds[x, y].Texture;
                        else
                            Texture = Textures.Backgrounds[x, y].ThumbnailTexture;
                        // Cell (x, y) starts 40 px inside the panel plus its index times
                        // (thumbnail size + 40). Example: x = 2 starts 40 + 2 × 200 = 440 px from
                        // the panel's left edge.
                        MySpriteBatch.Draw(Texture, new Rectangle(PanelRectangle.X + ThumbnailSeparation + x * (BackgroundThumbnailWidth + ThumbnailSeparation), PanelRectangle.Y + ThumbnailSeparation + y * (BackgroundThumbnailHeight + ThumbnailSeparation), BackgroundThumbnailWidth, BackgroundThumbnailHeight), Color.White);
                    }
                // The selection frame is centred over the chosen cell by subtracting half of its
                // extra size. Example: a 180 px wide frame over a 160 px thumbnail starts 10 px
                // left of it.
                MySpriteBatch.Draw(Textures.SelectedBackground, new Vector2(PanelRectangle.X + ThumbnailSeparation + (BackgroundMenuSelectedX * (BackgroundThumbnailWidth + ThumbnailSeparation)) - (Textures.SelectedBackground.Width - BackgroundThumbnailWidth) / 2, PanelRectangle.Y + ThumbnailSeparation + (BackgroundMenuSelectedY * (BackgroundThumbnailHeight + ThumbnailSeparation)) - (Textures.SelectedBackground.Height - BackgroundThumbnailHeight) / 2), Color.White);
            }

            // Si estoy en el menú de tiempos, muestro los tiempos y el Gamertag de los usuarios.
            if (CurrentMenu == ECurrentMenu.BestTimes)
            {
                Color MyColor = TextColor;
                // The width of "0" is the fixed character cell for rank numbers and times, so
                // digits line up row by row.
                int BlockSize = (int)Textures.MenuSpriteFont.MeasureString("0").X;
                int UsedSeconds_Width = (int)Textures.MenuSpriteFont.MeasureString(Texts.TimeUsed).X;
                // Anchor for the rank column: 40 px inside the panel minus one cell.
                int X1BlocksColumnCenter = (PanelRectangle.X + ThumbnailSeparation - BlockSize);
                // The gamertag column starts two cells after the anchor plus another 40 px gap.
                int XGamertagColumnLeft = X1BlocksColumnCenter + BlockSize * 2 + ThumbnailSeparation;
                // The time header is placed so it ends 40 px before the panel's right edge. Each
                // time below is centred under that header.
                int XUsedSecondsColumnRight = PanelRectangle.Right - ThumbnailSeparation - UsedSeconds_Width;

                // Headers go on the panel's first row, and entries take the rows below it.
                DrawStringWithShadow(MySpriteBatch, Texts.Gamertag, new Vector2(XGamertagColumnLeft, Globals.Block2PixelY(PanelBlockY)), MyColor);
                DrawStringWithShadow(MySpriteBatch, Texts.TimeUsed, new Vector2(XUsedSecondsColumnRight, Globals.Block2PixelY(PanelBlockY)), MyColor);
                // Draws all Constants.MaxBestTimesCount rank numbers every time. Names and times
                // appear only for entries that exist, so empty slots show just their rank.
                for (int i = 0; i < Constants.MaxBestTimesCount; i++)
                {
                    int Y = Globals.Block2PixelY(PanelBlockY + 1 + i);
                    int XGamertagRight = X1BlocksColumnCenter + BlockSize * 3;
                    string No = (i + 1) + ".";
                    // Ranks are right-aligned to end at the anchor + 3 cells: "1." starts 2 cells
                    // back and "10." starts 3 cells back, so the dots line up.
                    DrawStringWithShadowMonospaced(MySpriteBatch, No, new Vector2(XGamertagRight - (BlockSize * No.Length), Y), MyColor, BlockSize);
                    if (i < Globals.BestTimes.Count)
                    {
                        string strGamertag = Globals.BestTimes[i].Gamertag;
                        // Gamertags longer than 20 characters are cut to their first 20 so they
                        // stay inside the name column.
                        if (strGamertag.Length > 20)
                            strGamertag = strGamertag.Substring(0, 20);
                        // The stored total seconds become a TimeSpan, and only its Hours, Minutes
                        // and Seconds parts are passed on for formatting.
                        TimeSpan Ts = TimeSpan.FromSeconds(Globals.BestTimes[i].TimeTotalSeconds);
                        string strSeconds = Gameplay.GetTimeStringFromHoursMinutesSeconds(Ts.Hours, Ts.Minutes, Ts.Seconds);
                        DrawStringWithShadow(MySpriteBatch, strGamertag, new Vector2(XGamertagColumnLeft, Y), TextColor2);
                        // Centres the time under its header: X = header X + (header width -
                        // characters × cell) / 2.
                        DrawStringWithShadowMonospaced(MySpriteBatch, strSeconds, new Vector2(XUsedSecondsColumnRight + (UsedSeconds_Width - (strSeconds.Length * BlockSize)) / 2, Y), TextColor2, BlockSize);
                    }
                }

                // The Back button is centred horizontally on the panel's last block row.
                int ButtonBackX = PanelRectangle.X + (PanelRectangle.Width - GetButtonWithStringWidth(Texts.Back)) / 2;
                DrawButtonWithString(MySpriteBatch, Textures.ButtonB, Texts.Back, false, new Vector2(ButtonBackX, Globals.Block2PixelY(PanelBlockY + PanelBlockHeight - 1)));
            }

            // Si estoy mostrando el menú de ayuda de los controles, muestro los controles.
            if (CurrentMenu == ECurrentMenu.HelpControls)
            {
                // The page title goes on the panel's first row, aligned with the 40 px inner
                // margin.
                DrawStringWithShadowBold(MySpriteBatch, Texts.HelpController_Title, new Vector2(PanelRectangle.X + ThumbnailSeparation, Globals.Block2PixelY(PanelBlockY)), TextColor2);

                // Button rows start two block rows down and are spaced 50 px apart, not by block
                // rows.
                int YButtons = Globals.Block2PixelY(PanelBlockY + 2);
                int Count = 0;
                int TextButtonX = PanelRectangle.X + ThumbnailSeparation;
                int TextX = TextButtonX + 60;
                // Left column: A, B, X and Y, one per row, each label starting 60 px right of its
                // icon. Count picks the row.
                DrawStringWithShadow(MySpriteBatch, Texts.HelpController_A, new Vector2(TextX, YButtons + 50 * Count), TextColor);
                MySpriteBatch.Draw(Textures.ButtonA, new Vector2(TextButtonX, YButtons + 50 * Count), Color.White);
                Count++;
                DrawStringWithShadow(MySpriteBatch, Texts.HelpController_B, new Vector2(TextX, YButtons + 50 * Count), TextColor);
                MySpriteBatch.Draw(Textures.ButtonB, new Vector2(TextButtonX, YButtons + 50 * Count), Color.White);
                Count++;
                DrawStringWithShadow(MySpriteBatch, Texts.HelpController_X, new Vector2(TextX, YButtons + 50 * Count), TextColor);
                MySpriteBatch.Draw(Textures.ButtonX, new Vector2(TextButtonX, YButtons + 50 * Count), Color.White);
                Count++;
                MySpriteBatch.Draw(Textures.ButtonY, new Vector2(TextButtonX, YButtons + 50 * Count), Color.White);
                DrawStringWithShadow(MySpriteBatch, Texts.HelpController_Y, new Vector2(TextX, YButtons + 50 * Count), TextColor);

                // The right column restarts at row 0, at panel X + 549, with labels 118 px right
                // of the column start. Icons in this column get fixed X nudges (57, 24, 32, 50) to
                // fit between the column start and the labels.
                Count = 0;
                TextButtonX = PanelRectangle.X + 520 + 29;
                TextX = TextButtonX + 50 + 50 + 18;
                MySpriteBatch.Draw(Textures.Controller_LeftThumbstick, new Vector2(TextButtonX, YButtons + 50 * Count), Color.White);
                MySpriteBatch.Draw(Textures.Controller_DPad, new Vector2(TextButtonX + 57, YButtons + 50 * Count), Color.White);
                DrawStringWithShadow(MySpriteBatch, Texts.HelpController_StickAndDPAD, new Vector2(TextX, YButtons + 50 * Count), TextColor);
                Count++;
                MySpriteBatch.Draw(Textures.Controller_Back, new Vector2(TextButtonX + 24, YButtons + 50 * Count), Color.White);
                DrawStringWithShadow(MySpriteBatch, Texts.HelpController_Back, new Vector2(TextX, YButtons + 50 * Count), TextColor);
                Count++;
                MySpriteBatch.Draw(Textures.Controller_Start, new Vector2(TextButtonX + 32, YButtons + 50 * Count), Color.White);
                DrawStringWithShadow(MySpriteBatch, Texts.HelpController_Start, new Vector2(TextX, YButtons + 50 * Count), TextColor);
                Count++;
                // Both shoulder icons drop by SeparationBetweenButtonAndText (10 px) while their
                // label stays on the row's Y.
                MySpriteBatch.Draw(Textures.Controller_LeftShoulder, new Vector2(TextButtonX, YButtons + 50 * Count + SeparationBetweenButtonAndText), Color.White);
                MySpriteBatch.Draw(Textures.Controller_RightShoulder, new Vector2(TextButtonX + 50, YButtons + 50 * Count + SeparationBetweenButtonAndText), Color.White);
                DrawStringWithShadow(MySpriteBatch, Texts.HelpController_LeftAndRightShoulder, new Vector2(TextX, YButtons + 50 * Count), TextColor);
            }

            // Si estoy en el menú de reglas, se las muestro y además le muestro la imagen con las etiquetas.
            if (CurrentMenu == ECurrentMenu.HelpRules)
            {
                // The rules page uses 25 px rows of small text starting at panel top + 30, instead
                // of block rows, to fit the heading and fifteen lines.
                int YBullets = 25;
                int YText = PanelRectangle.Y + YBullets + 5;
                int Count = 0;
                int Separation = 5;
                // Bulleted lines get three leading spaces, leaving room for the bullet drawn 5 px
                // right of the line start. Continuation lines have no prefix.
                string BulletString = "   ";
                // Section headings use TextColor2 and body lines use TextColor.
                // Texts.HelpRulesLines is used in order, from index 0 to 14.
                DrawSmallStringWithShadowBold(MySpriteBatch, Texts.HelpRulesMainTitle, new Vector2(PanelRectangle.X + ThumbnailSeparation, YText + Count * YBullets), TextColor2);
                Count++;
                DrawSmallBulletWithShadow(MySpriteBatch, new Vector2(PanelRectangle.X + ThumbnailSeparation + Separation, YText + Count * YBullets), TextColor);
                DrawSmallStringWithShadow(MySpriteBatch, BulletString + Texts.HelpRulesLines[0], new Vector2(PanelRectangle.X + ThumbnailSeparation, YText + Count * YBullets), TextColor);
                Count++;
                DrawSmallStringWithShadow(MySpriteBatch, Texts.HelpRulesLines[1], new Vector2(PanelRectangle.X + ThumbnailSeparation, YText + Count * YBullets), TextColor);
                Count++;
                DrawSmallStringWithShadow(MySpriteBatch, Texts.HelpRulesLines[2], new Vector2(PanelRectangle.X + ThumbnailSeparation, YText + Count * YBullets), TextColor);
                Count++;
                DrawSmallStringWithShadow(MySpriteBatch, Texts.HelpRulesTitleFoundations, new Vector2(PanelRectangle.X + ThumbnailSeparation, YText + Count * YBullets), TextColor2);
                Count++;
                DrawSmallBulletWithShadow(MySpriteBatch, new Vector2(PanelRectangle.X + ThumbnailSeparation + Separation, YText + Count * YBullets), TextColor);
                DrawSmallStringWithShadow(MySpriteBatch, BulletString + Texts.HelpRulesLines[3], new Vector2(PanelRectangle.X + ThumbnailSeparation, YText + Count * YBullets), TextColor);
                Count++;
                DrawSmallStringWithShadow(MySpriteBatch, Texts.HelpRulesLines[4], new Vector2(PanelRectangle.X + ThumbnailSeparation, YText + Count * YBullets), TextColor);
                Count++;
                DrawSmallStringWithShadow(MySpriteBatch, Texts.HelpRulesTitleCells, new Vector2(PanelRectangle.X + ThumbnailSeparation, YText + Count * YBullets), TextColor2);
                Count++;
                DrawSmallBulletWithShadow(MySpriteBatch, new Vector2(PanelRectangle.X + ThumbnailSeparation + Separation, YText + Count * YBullets), TextColor);
                DrawSmallStringWithShadow(MySpriteBatch, BulletString + Texts.HelpRulesLines[5], new Vector2(PanelRectangle.X + ThumbnailSeparation, YText + Count * YBullets), TextColor);
                Count++;
                DrawSmallBulletWithShadow(MySpriteBatch, new Vector2(PanelRectangle.X + ThumbnailSeparation + Separation, YText + Count * YBullets), TextColor);
                DrawSmallStringWithShadow(MySpriteBatch, BulletString + Texts.HelpRulesLines[6], new Vector2(PanelRectangle.X + ThumbnailSeparation, YText + Count * YBullets), TextColor);
                Count++;
                DrawSmallStringWithShadow(MySpriteBatch, Texts.HelpRulesLines[7], new Vector2(PanelRectangle.X + ThumbnailSeparation, YText + Count * YBullets), TextColor);
                Count++;
                DrawSmallStringWithShadow(MySpriteBatch, Texts.HelpRulesTitleTableauPiles, new Vector2(PanelRectangle.X + ThumbnailSeparation, YText + Count * YBullets), TextColor2);
                Count++;
                DrawSmallBulletWithShadow(MySpriteBatch, new Vector2(PanelRectangle.X + ThumbnailSeparation + Separation, YText + Count * YBullets), TextColor);
                DrawSmallStringWithShadow(MySpriteBatch, BulletString + Texts.HelpRulesLines[8], new Vector2(PanelRectangle.X + ThumbnailSeparation, YText + Count * YBullets), TextColor);
                Count++;
                DrawSmallStringWithShadow(MySpriteBatch, Texts.HelpRulesLines[9], new Vector2(PanelRectangle.X + ThumbnailSeparation, YText + Count * YBullets), TextColor);
                Count++;
                DrawSmallBulletWithShadow(MySpriteBatch, new Vector2(PanelRectangle.X + ThumbnailSeparation + Separation, YText + Count * YBullets), TextColor);
                DrawSmallStringWithShadow(MySpriteBatch, BulletString + Texts.HelpRulesLines[10], new Vector2(PanelRectangle.X + ThumbnailSeparation, YText + Count * YBullets), TextColor);
                Count++;
                DrawSmallBulletWithShadow(MySpriteBatch, new Vector2(PanelRectangle.X + ThumbnailSeparation + Separation, YText + Count * YBullets), TextColor);
                DrawSmallStringWithShadow(MySpriteBatch, BulletString + Texts.HelpRulesLines[11], new Vector2(PanelRectangle.X + ThumbnailSeparation, YText + Count * YBullets), TextColor);
                Count++;
                DrawSmallStringWithShadow(MySpriteBatch, Texts.HelpRulesLines[12], new Vector2(PanelRectangle.X + ThumbnailSeparation, YText + Count * YBullets), TextColor);
                Count++;
                DrawSmallStringWithShadow(MySpriteBatch, Texts.HelpRulesLines[13], new Vector2(PanelRectangle.X + ThumbnailSeparation, YText + Count * YBullets), TextColor);
                Count++;
                DrawSmallStringWithShadow(MySpriteBatch, Texts.HelpRulesLines[14], new Vector2(PanelRectangle.X + ThumbnailSeparation, YText + Count * YBullets), TextColor);
                Count++;

                // The rules image is right-aligned 20 px inside the panel and placed 81 px below
                // its top.
                int XRules = (PanelRectangle.Right - Textures.HelpRules.Width - 20);
                int YRules = PanelRectangle.Y + 81;
                MySpriteBatch.Draw(Textures.HelpRules, new Vector2(XRules, YRules), Color.White);
                // Labels are centred on fixed points relative to the image. Two sit 26 px above
                // its top, at x + 149 and x + 449. The third sits below, at y + 257 plus 30 minus
                // the small font's line height.
                Vector2 Label1Point = new Vector2(XRules + 149, YRules + 4 - 30);
                Vector2 Label2Point = new Vector2(XRules + 449, YRules + 4 - 30);
                Vector2 Label3Point = new Vector2(XRules + 299, YRules + 257 + (30 - Convert.ToInt32(Textures.MenuSmallSpriteFont.MeasureString("H").Y)));
                DrawSmallStringWithShadowCenteredInPoint(MySpriteBatch, Texts.HelpRulesTitleCells, Label1Point, HelpTagsTextColor);
                DrawSmallStringWithShadowCenteredInPoint(MySpriteBatch, Texts.HelpRulesTitleFoundations, Label2Point, HelpTagsTextColor);
                DrawSmallStringWithShadowCenteredInPoint(MySpriteBatch, Texts.HelpRulesTitleTableauPiles, Label3Point, HelpTagsTextColor);
            }

            // Si estoy mostrando la pantalla de confirmación, agrego los botones abajo del menú.
            if ((CurrentMenu == ECurrentMenu.NewGameConfirmation) || (CurrentMenu == ECurrentMenu.ExitConfirmation) || (CurrentMenu == ECurrentMenu.DemoAdForMovementLimit) || (CurrentMenu == ECurrentMenu.DemoAdForHighScores) || (CurrentMenu == ECurrentMenu.Background) || (CurrentMenu == ECurrentMenu.HelpRules) || (CurrentMenu == ECurrentMenu.HelpControls))
            {
                // Fixed 100 px gap between the A and B buttons of the pair drawn at the bottom.
                int SeparationBetweenAcceptAndCancel = 100;
                string ButtonAText = "";
                string ButtonBText = "";
                switch (CurrentMenu)
                {
                    case ECurrentMenu.NewGameConfirmation:
                    case ECurrentMenu.ExitConfirmation:
                        // The new-game and exit confirmations share the same question and the
                        // Yes/No labels. Only Update makes A behave differently for each.
                        DrawStringWithShadow(MySpriteBatch, Texts.QuitGameQuestion, new Vector2(PanelRectangle.Left + ThumbnailSeparation, Globals.Block2PixelY(PanelBlockY)), TextColor);
                        ButtonAText = Texts.Yes;
                        ButtonBText = Texts.No;
                        break;
                    case ECurrentMenu.Background:
                        ButtonAText = Texts.Select;
                        ButtonBText = Texts.Back;
                        break;
                    case ECurrentMenu.HelpControls:
                        ButtonAText = Texts.NextPage;
                        ButtonBText = Texts.Back;
                        break;
                    case ECurrentMenu.HelpRules:
                        ButtonAText = Texts.MainMenu;
                        ButtonBText = Texts.PreviousPage;
                        break;

                    case ECurrentMenu.DemoAdForHighScores:
                        DrawStringWithShadow(MySpriteBatch, Texts.BestTimesDemoNotice1, new Vector2(PanelRectangle.Left + ThumbnailSeparation, Globals.Block2PixelY(PanelBlockY)), TextColor);
                        ButtonAText = Texts.UnlockFullGame;
                        ButtonBText = Texts.Back;
                        break;
                    case ECurrentMenu.DemoAdForMovementLimit:
                        DrawStringWithShadow(MySpriteBatch, Texts.DemoNotice1, new Vector2(PanelRectangle.Left + ThumbnailSeparation, Globals.Block2PixelY(PanelBlockY)), TextColor);
                        DrawStringWithShadow(MySpriteBatch, Texts.DemoNotice2, new Vector2(PanelRectangle.Left + ThumbnailSeparation, Globals.Block2PixelY(PanelBlockY + 1)), TextColor);
                        ButtonAText = Texts.UnlockFullGame;
                        ButtonBText = Texts.ReturnToMainMenu;
                        break;
                }
                // The button pair goes on the panel's last block row.
                int YButton = PanelBlockY + PanelBlockHeight - 1;
                int ButtonWidthA = GetButtonWithStringWidth(ButtonAText);
                int ButtonWidthB = GetButtonWithStringWidth(ButtonBText);
                // The margin centres the pair. Example: panel 600, buttons 150 and 130, gap 100
                // gives (600 - 150 - 130 - 100) / 2 = 110. A starts 110 px in and B ends 110 px
                // before the right edge.
                int ButtonMargin = (PanelRectangle.Width - ButtonWidthA - ButtonWidthB - SeparationBetweenAcceptAndCancel) / 2;
                int XButton = PanelRectangle.X + ButtonMargin;
                DrawButtonWithString(MySpriteBatch, Textures.ButtonA, ButtonAText, false, new Vector2(XButton, Globals.Block2PixelY(YButton)));
                XButton = PanelRectangle.Right - ButtonMargin - ButtonWidthB;
                DrawButtonWithString(MySpriteBatch, Textures.ButtonB, ButtonBText, false, new Vector2(XButton, Globals.Block2PixelY(YButton)));
            }

            // Si estoy en el frm. Créditos, muestro los créditos.
            if (CurrentMenu == ECurrentMenu.Credits)
            {
                // Credits advance one block row per line, with an extra empty row between
                // sections. Their panel height of 13 rows leaves the last row for Back.
                int Y_PanelBlockY = PanelBlockY;
                DrawStringWithShadow(MySpriteBatch, Texts.CreditsMenu_TitleGeneral, new Vector2(PanelRectangle.Left + ThumbnailSeparation, Globals.Block2PixelY(Y_PanelBlockY)), TextColor2);
                Y_PanelBlockY++;
                DrawStringWithShadow(MySpriteBatch, Texts.CreditsMenu_CreditGeneral1, new Vector2(PanelRectangle.Left + ThumbnailSeparation, Globals.Block2PixelY(Y_PanelBlockY)), TextColor);
                Y_PanelBlockY += 2;
                DrawStringWithShadow(MySpriteBatch, Texts.CreditsMenu_TitleGraphics, new Vector2(PanelRectangle.Left + ThumbnailSeparation, Globals.Block2PixelY(Y_PanelBlockY)), TextColor2);
                Y_PanelBlockY++;
                DrawStringWithShadow(MySpriteBatch, Texts.CreditsMenu_CreditGraphics1, new Vector2(PanelRectangle.Left + ThumbnailSeparation, Globals.Block2PixelY(Y_PanelBlockY)), TextColor);
                Y_PanelBlockY++;
                DrawStringWithShadow(MySpriteBatch, Texts.CreditsMenu_CreditGraphics2, new Vector2(PanelRectangle.Left + ThumbnailSeparation, Globals.Block2PixelY(Y_PanelBlockY)), TextColor);
                Y_PanelBlockY++;
                DrawStringWithShadow(MySpriteBatch, Texts.CreditsMenu_CreditGraphics3, new Vector2(PanelRectangle.Left + ThumbnailSeparation, Globals.Block2PixelY(Y_PanelBlockY)), TextColor);
                Y_PanelBlockY++;
                DrawStringWithShadow(MySpriteBatch, Texts.CreditsMenu_CreditGraphics4, new Vector2(PanelRectangle.Left + ThumbnailSeparation, Globals.Block2PixelY(Y_PanelBlockY)), TextColor);
                Y_PanelBlockY += 2;
                DrawStringWithShadow(MySpriteBatch, Texts.CreditsMenu_TitleMusic, new Vector2(PanelRectangle.Left + ThumbnailSeparation, Globals.Block2PixelY(Y_PanelBlockY)), TextColor2);
                Y_PanelBlockY++;
                DrawStringWithShadow(MySpriteBatch, Texts.CreditsMenu_CreditMusic1, new Vector2(PanelRectangle.Left + ThumbnailSeparation, Globals.Block2PixelY(Y_PanelBlockY)), TextColor);

                int ButtonBackX = PanelRectangle.X + (PanelRectangle.Width - GetButtonWithStringWidth(Texts.Back)) / 2;
                DrawButtonWithString(MySpriteBatch, Textures.ButtonB, Texts.Back, false, new Vector2(ButtonBackX, Globals.Block2PixelY(PanelBlockY + PanelBlockHeight - 1)));
            }

            // Si estoy en el frm. Congratulations, muestro el tiempo usado y, si lo hay, el aviso de nuevo mejor tiempo.
            if (CurrentMenu == ECurrentMenu.Congratulations)
            {
                // The width of "0" is the character cell for the time, so the right-aligned time
                // keeps its width.
                int BlockSize = (int)Textures.MenuSpriteFont.MeasureString("0").X;
                // The elapsed time is read from Gameplay.TimeFrames at each draw.
                string TimeUsed = Gameplay.GetTimeStringFromFrames(Gameplay.TimeFrames);
                // The congratulations image sits at the panel's top-left, inside the 40 px margin.
                // The text starts three block rows down.
                MySpriteBatch.Draw(Textures.Congratulations, new Vector2(PanelRectangle.Left + ThumbnailSeparation, PanelRectangle.Top + ThumbnailSeparation), Color.White);
                int Y_PanelBlockY = PanelBlockY + 3;
                DrawStringWithShadow(MySpriteBatch, Texts.CongratulationsMenu_TimeUsed, new Vector2(PanelRectangle.Left + ThumbnailSeparation, Globals.Block2PixelY(Y_PanelBlockY)), TextColor);
                // Right-aligned so the time ends 40 px before the panel's right edge: X = Right -
                // 40 - cell × length.
                DrawStringWithShadowMonospaced(MySpriteBatch, TimeUsed, new Vector2(PanelRectangle.Right - ThumbnailSeparation - BlockSize * TimeUsed.Length, Globals.Block2PixelY(Y_PanelBlockY)), TextColor, BlockSize);
                Y_PanelBlockY += 2;
                // A new best time adds a notice and two more rows, and pushes the button down.
                // This matches the 8 versus 6 row height chosen in LoadCongratulationsMenu.
                if (CongratulationsMenuNewBestTime)
                {
                    DrawStringWithShadow(MySpriteBatch, Texts.NewBestTimeNotice, new Vector2(PanelRectangle.Left + ThumbnailSeparation, Globals.Block2PixelY(Y_PanelBlockY)), TextColor);
                    Y_PanelBlockY += 2;
                }

                // The button is centred horizontally on whatever row the lines above reached.
                DrawButtonWithString(MySpriteBatch, Textures.ButtonA, Texts.ReturnToMainMenu, false, new Vector2(PanelRectangle.Left + (PanelRectangle.Width - GetButtonWithStringWidth(Texts.ReturnToMainMenu)) / 2, Globals.Block2PixelY(Y_PanelBlockY)));
            }

            // Si estoy en el frm. NotEnoughEmptyPlacesMenu, muestro el mensaje y el botón.
            if (CurrentMenu == ECurrentMenu.NotEnoughEmptyPlaces)
            {
                // The two preformatted lines go on the first two rows, and the Continue button
                // goes on the last of the four.
                DrawStringWithShadow(MySpriteBatch, NotEnoughEmptyPlacesMenuText1, new Vector2(PanelRectangle.Left + ThumbnailSeparation, Globals.Block2PixelY(PanelBlockY)), TextColor);
                DrawStringWithShadow(MySpriteBatch, NotEnoughEmptyPlacesMenuText2, new Vector2(PanelRectangle.Left + ThumbnailSeparation, Globals.Block2PixelY(PanelBlockY + 1)), TextColor);
                int ButtonWidth = GetButtonWithStringWidth(Texts.Continue);
                // Centres the Continue button inside the panel.
                int ButtonLeftFinal = (PanelRectangle.Width - ButtonWidth) / 2;
                int XButton = PanelRectangle.X + ButtonLeftFinal;
                DrawButtonWithString(MySpriteBatch, Textures.ButtonA, Texts.Continue, false, new Vector2(XButton, Globals.Block2PixelY(PanelBlockY + PanelBlockHeight - 1)));
            }

            // Si estoy en el frm. NoMoves, muestro el mensaje y el botón.
            if (CurrentMenu == ECurrentMenu.NoMoves)
            {
                // Message on row 0, Undo button on row 2, return button on row 4, filling the
                // 5-row height set by LoadNoMovesMenu.
                DrawStringWithShadow(MySpriteBatch, Texts.NoMovesMenu_Message, new Vector2(PanelRectangle.Left + ThumbnailSeparation, Globals.Block2PixelY(PanelBlockY)), TextColor);
                DrawButtonWithString(MySpriteBatch, Textures.ButtonA, Texts.NoMovesMenu_Undo, false, new Vector2(PanelRectangle.Left + ThumbnailSeparation, Globals.Block2PixelY(PanelBlockY + 2)));
                DrawButtonWithString(MySpriteBatch, Textures.ButtonX, Texts.ReturnToMainMenu, false, new Vector2(PanelRectangle.Left + ThumbnailSeparation, Globals.Block2PixelY(PanelBlockY + 4)));
            }
        }

        // Desactiva el menú.
        public void DisableMenu()
        {
            // Only changes CurrentMenu. MenuItems, SelectedIndex and the panel sizes keep their
            // values until the next Load… call replaces them.
            CurrentMenu = ECurrentMenu.None;
        }

        // Configura el estado del menú de inicio según si el juego es trial o no.
        private void SetMainMenuAccordingToIsTrial()
        {
            // Si el juego no es trial entonces elimino de la lista de elementos de ese menú el de "Mejorar a Full".
            if (!Globals.IsTrial)
                for (int i = 0; i < MenuItems.Count; i++)
                    if (MenuItems[i].Text == Texts.MainMenu_UnlockFullGame)
                    {
                        // Found by matching its label text. The loop stops at the first match, and
                        // if the removed item was selected the selection is reset through
                        // SetMainMenuInitialSelectedIndex.
                        MenuItems.RemoveAt(i);
                        if (SelectedIndex == i)
                            SetMainMenuInitialSelectedIndex();
                        break;
                    }

            // Actualizo el ancho el menú para que se ajuste al elemento más largo.
            PanelWidth = 0;
            // PanelWidth is recomputed as the widest remaining label in the regular font, and the
            // height equals the item count. Removing the unlock item therefore shrinks the panel
            // by one row.
            foreach (SMenuItem MyMenuItem in MenuItems)
                if (Convert.ToInt32(Textures.MenuSpriteFont.MeasureString(MyMenuItem.Text).X) > PanelWidth)
                    PanelWidth = Convert.ToInt32(Textures.MenuSpriteFont.MeasureString(MyMenuItem.Text).X);
            PanelBlockHeight = MenuItems.Count;
        }

        // Establece la selección inicial en el menú de inicio.
        private void SetMainMenuInitialSelectedIndex()
        {
            // Picks item 0, or item 1 when item 0 is disabled. The list must hold at least one
            // item, or two if the first is disabled, for these reads to stay in range.
            SelectedIndex = 0;
            if (MenuItems[SelectedIndex].Disabled)
                SelectedIndex = 1;
        }

        // Carga el menú inicial con sus elementos y le da el foco correspondiente.
        public void LoadMainMenu()
        {
            // Continue is added only while a game exists, so every later item sits one index lower
            // when there is no game.
            CurrentMenu = ECurrentMenu.Main;
            MenuItems.Clear();
            if (Gameplay.GameplayState != EGameplayState.NoGame)
                MenuItems.Add(SMenuItem.CreateNew(Texts.MainMenu_ContinueGame, MainMenu_ContinueGameEventHandler, false));
            MenuItems.Add(SMenuItem.CreateNew(Texts.MainMenu_NewGame, MainMenu_NewGameEventHandler, false));
            // Always added here. SetMainMenuAccordingToIsTrial, called just below, removes it when
            // the game is not a trial.
            MenuItems.Add(SMenuItem.CreateNew(Texts.MainMenu_UnlockFullGame, MainMenu_UnlockFullGameEventHandler, false));
            MenuItems.Add(SMenuItem.CreateNew(Texts.MainMenu_BestTimes, MainMenu_HighScoresEventHandler, false));
            MenuItems.Add(SMenuItem.CreateNew(Texts.MainMenu_Options, MainMenu_OptionsEventHandler, false));
            MenuItems.Add(SMenuItem.CreateNew(Texts.MainMenu_Help, MainMenu_HelpEventHandler, false));
            MenuItems.Add(SMenuItem.CreateNew(Texts.MainMenu_Credits, MainMenu_CreditsEventHandler, false));
            MenuItems.Add(SMenuItem.CreateNew(Texts.MainMenu_Exit, MainMenu_ExitEventHandler, false));

            // The list is trimmed and sized first and the selection set afterwards, so
            // SelectedIndex points into the final list.
            SetMainMenuAccordingToIsTrial();
            SetMainMenuInitialSelectedIndex();
            MenuItemsBlockY = 0;
        }

        // Carga el menú de confirmación para saber si piden mover una pila o una carta.
        public void LoadAskIfMoveOnlyOneMenu()
        {
            // Two items with the selection on the first one. The panel is sized from the widest
            // label, as the main menu does.
            CurrentMenu = ECurrentMenu.AskIfMoveOnlyOne;
            MenuItems.Clear();
            MenuItems.Add(SMenuItem.CreateNew(Texts.AskIfMoveOnlyOneMenu_MovePile, AskIfMoveOnlyOneMenu_MovePileEventHandler, false));
            MenuItems.Add(SMenuItem.CreateNew(Texts.AskIfMoveOnlyOneMenu_MoveOne, AskIfMoveOnlyOneMenu_MoveOneEventHandler, false));
            SelectedIndex = 0;
            PanelWidth = 0;
            foreach (SMenuItem MyMenuItem in MenuItems)
                if (Convert.ToInt32(Textures.MenuSpriteFont.MeasureString(MyMenuItem.Text).X) > PanelWidth)
                    PanelWidth = Convert.ToInt32(Textures.MenuSpriteFont.MeasureString(MyMenuItem.Text).X);
            PanelBlockHeight = MenuItems.Count;
            MenuItemsBlockY = 0;
        }

        // Carga el menú de opciones con sus elementos y le da el foco correspondiente.
        public void LoadOptionsMenu(bool resetSeletedIndex)
        {
            // Stored before CurrentMenu is overwritten, so it records the screen this call came
            // from.
            MenuBeforeOptions = CurrentMenu;

            CurrentMenu = ECurrentMenu.Options;
            MenuItems.Clear();
            MenuItems.Add(SMenuItem.CreateNew(Texts.OptionsMenu_SelectBackdground, OptionsMenu_SelectBackgroundEventHandler, false));
            // The two volume items have no handler. Their changes come only from Left and Right in
            // Update.
            MenuItems.Add(SMenuItem.CreateNew(Texts.OptionsMenu_SoundVolume, null, false));
            MenuItems.Add(SMenuItem.CreateNew(Texts.OptionsMenu_MusicVolume, null, false));
            MenuItems.Add(SMenuItem.CreateNew(Texts.OptionsMenu_AutomaticMoves, OptionsMenu_AutomaticMovementsEventHandler, false));
            MenuItems.Add(SMenuItem.CreateNew(Texts.OptionsMenu_CursorAnimation, OptionsMenu_CursorAnimationEventHandler, false));
            MenuItems.Add(SMenuItem.CreateNew(Texts.OptionsMenu_Vibration, OptionsMenu_VibrationEventHandler, false));
            MenuItems.Add(SMenuItem.CreateNew(Texts.OptionsMenu_Back, OptionsMenu_BackAndSaveEventHandler, false));

            // Establezo el tamaño del panel.
            PanelBlockHeight = MenuItems.Count;
            MenuItemsBlockY = 0;
            // true, as passed from the main menu, starts at the top. false, as passed from the
            // background picker, keeps the cursor where it was.
            if (resetSeletedIndex)
                SelectedIndex = 0;
            // The widest of the five labels that show a value. Select-background and Back are left
            // out because they have no value column.
            LongestOptionWithValueStringWidth = GetLongestStringWidth(Texts.OptionsMenu_SoundVolume, Texts.OptionsMenu_MusicVolume, Texts.OptionsMenu_Vibration, Texts.OptionsMenu_CursorAnimation, Texts.OptionsMenu_AutomaticMoves);
            // 40 px gap + widest value label + room for TotalVolumeBars bars. Draw places the
            // values column on the same terms.
            PanelWidth = ThumbnailSeparation + LongestOptionWithValueStringWidth + (Constants.TotalVolumeBars * Convert.ToInt32(Textures.MenuSpriteFont.MeasureString("I").X));
        }

        // Carga el menú de tiempos.
        public void LoadBestTimesMenu()
        {
            // No items. Draw's BestTimes block lays out the whole screen directly from
            // Globals.BestTimes.
            CurrentMenu = ECurrentMenu.BestTimes;
            MenuItems.Clear();
            PanelBlockHeight = 13;
            PanelWidth = Constants.BlockSize * 16; // Para fijar el ancho grande aun cuando muestre menos de 10 grupos de tiempos.
        }

        // Carga el menú de ayuda de controles.
        public void LoadHelpControlsMenu()
        {
            CurrentMenu = ECurrentMenu.HelpControls;
            MenuItems.Clear();
            // The help pages use fixed pixel widths, because their contents are laid out at fixed
            // offsets in Draw.
            PanelBlockHeight = 9;
            PanelWidth = 840;
        }

        // Carga el menú de ayuda de reglas.
        public void LoadHelpRulesMenu()
        {
            CurrentMenu = ECurrentMenu.HelpRules;
            MenuItems.Clear();
            PanelBlockHeight = 14;
            PanelWidth = 1020;
        }

        // Carga el menú de créditos.
        public void LoadCreditsMenu()
        {
            CurrentMenu = ECurrentMenu.Credits;
            MenuItems.Clear();
            PanelBlockHeight = 13;
            // The panel is as wide as the longest title or credit line.
            PanelWidth = GetLongestStringWidth(
                Texts.CreditsMenu_TitleGeneral,
                Texts.CreditsMenu_TitleGraphics,
                Texts.CreditsMenu_TitleMusic,

            Texts.CreditsMenu_CreditGeneral1,

            Texts.CreditsMenu_CreditGraphics1,
            Texts.CreditsMenu_CreditGraphics2,
            Texts.CreditsMenu_CreditGraphics3,
            Texts.CreditsMenu_CreditGraphics4,

            Texts.CreditsMenu_CreditMusic1);
        }

        // Carga el menú de fondos.
        public void LoadBackgroundMenu()
        {
            CurrentMenu = ECurrentMenu.Background;
            MenuItems.Clear();
            // Height in block rows: grid rows × 90 plus gaps × 40, divided by 40 with integer
            // division, plus 2. Example: 2 rows give (180 + 40) / 40 + 2 = 7.
            PanelBlockHeight = (BackgroundThumbnailHeight * (Textures.Backgrounds.GetUpperBound(1) + 1)
                + ThumbnailSeparation * Textures.Backgrounds.GetUpperBound(1)) / ThumbnailSeparation + 2;
            // Columns × 160 plus the 40 px gaps between them. Example: 3 columns give 480 + 80 =
            // 560.
            PanelWidth = BackgroundThumbnailWidth * (Textures.Backgrounds.GetUpperBound(0) + 1) + ThumbnailSeparation * Textures.Backgrounds.GetUpperBound(0);

            //Establezco la posición que debe tener el cursor de selección.
            for (int x = 0; x <= Textures.Backgrounds.GetUpperBound(0); x++)
                for (int y = 0; y <= Textures.Backgrounds.GetUpperBound(1); y++)
                    if (Textures.Backgrounds[x, y].Texture == Globals.Options.BackgroundTexture)
                    {
                        BackgroundMenuSelectedX = x;
                        BackgroundMenuSelectedY = y;
                    }
        }

        // Carga el menú de publicidad para el límite de movimientos.
        public void LoadDemoAdForMovementLimitMenu()
        {
            CurrentMenu = ECurrentMenu.DemoAdForMovementLimit;
            MenuItems.Clear();
            // Four rows: two notice lines, a spare row, then the button row.
            PanelBlockHeight = 4;
            PanelWidth = GetLongestStringWidth(Texts.DemoNotice1, Texts.DemoNotice2);
        }

        // Carga el menú de publicidad para los best times.
        public void LoadDemoAdForBestTimesMenu()
        {
            CurrentMenu = ECurrentMenu.DemoAdForHighScores;
            MenuItems.Clear();
            PanelBlockHeight = 3;
            PanelWidth = GetLongestStringWidth(Texts.BestTimesDemoNotice1, "");
        }

        // Carga un menú confirmación.
        public void LoadConfirmationMenu(ECurrentMenu menu)
        {
            // The caller chooses NewGameConfirmation or ExitConfirmation. Draw treats both alike,
            // and only Update gives A a different effect.
            CurrentMenu = menu;
            MenuItems.Clear();
            PanelBlockHeight = 3;
            // The width comes only from the question, which is the single line of text on these
            // screens.
            PanelWidth = Convert.ToInt32(Textures.MenuSpriteFont.MeasureString(Texts.QuitGameQuestion).X);
        }

        // Carga el menú de felicitaciones.
        public void LoadCongratulationsMenu()
        {
            CurrentMenu = ECurrentMenu.Congratulations;
            // Records the finished game's time and saves it. The returned flag decides both the
            // panel height and whether Draw shows the new-best notice.
            CongratulationsMenuNewBestTime = Globals.AddBestTimeAndSave(Gameplay.TimeFrames);
            MenuItems.Clear();
            PanelBlockHeight = (CongratulationsMenuNewBestTime ? 8 : 6);
            PanelWidth = Textures.Congratulations.Width;

            // Played once when the screen loads, not on every update.
            Sounds.Congratulations.Play();
        }

        // Carga el menú NotEnoughEmptyPlaces.
        public void LoadNotEnoughEmptyPlacesMenu(int failForEmptyPlacesCards)
        {
            CurrentMenu = ECurrentMenu.NotEnoughEmptyPlaces;
            MenuItems.Clear();
            PanelBlockHeight = 4;
            NotEnoughEmptyPlacesMenuText1 = string.Format(Texts.NotEnoughEmptyPlacesMenu_Message1, failForEmptyPlacesCards);
            // The second message is formatted with the count of empty cells and piles plus one, as
            // read at load time.
            NotEnoughEmptyPlacesMenuText2 = string.Format(Texts.NotEnoughEmptyPlacesMenu_Message2, Gameplay.CountEmptyCellsAndPiles() + 1);
            // Width is measured from the formatted text, so it includes the inserted numbers.
            PanelWidth = GetLongestStringWidth(NotEnoughEmptyPlacesMenuText1, NotEnoughEmptyPlacesMenuText2);
        }

        // Carga el menú NoMoves.
        public void LoadNoMovesMenu()
        {
            CurrentMenu = ECurrentMenu.NoMoves;
            MenuItems.Clear();
            // Five rows: message, spare row, Undo button, spare row, return button.
            PanelBlockHeight = 5;
            PanelWidth = GetLongestStringWidth(Texts.NoMovesMenu_Message, Texts.NoMovesMenu_Undo, Texts.ReturnToMainMenu);
        }

        // Cuando desde el menú inicial presiona  bajo Best Times.
        private void MainMenu_HighScoresEventHandler()
        {
            // Trial copies see the purchase ad instead of the best-times table.
            if (Globals.IsTrial)
            {
                LoadDemoAdForBestTimesMenu();
                return;
            }
            LoadBestTimesMenu();
        }

        // Cuando desde el menú inicial presiona Continue.
        private void MainMenu_ContinueGameEventHandler()
        {
            // Hiding the menu is all it takes to resume, since gameplay state is not touched.
            DisableMenu();
        }

        // Cuando desde el menú inicial presiona New Game.
        private void MainMenu_NewGameEventHandler()
        {
            // With no game it starts one at once. Otherwise the confirmation screen is shown
            // first, because a game is in progress.
            if (Gameplay.GameplayState == EGameplayState.NoGame)
            {
                NewGame_EventHandler();
                return;
            }
            LoadConfirmationMenu(ECurrentMenu.NewGameConfirmation);
        }

        // Cuando desde el menú inicial presiona Help.
        private void MainMenu_HelpEventHandler()
        {
            LoadHelpControlsMenu();
        }

        // Cuando desde el menú inicial presiona Credits.
        private void MainMenu_CreditsEventHandler()
        {
            LoadCreditsMenu();
        }

        // Cuando desde el menú inicial presiona Options.
        private void MainMenu_OptionsEventHandler()
        {
            LoadOptionsMenu(true);
        }

        // Cuando desde el menú inicial presiona Exit.
        private void MainMenu_ExitEventHandler()
        {
            // With no game it exits straight away through the exit wait in Update. Otherwise the
            // confirmation screen asks first.
            if (Gameplay.GameplayState == EGameplayState.NoGame)
            {
                WaitingSoundToExit = true;
                return;
            }
            LoadConfirmationMenu(ECurrentMenu.ExitConfirmation);
        }

        // Cuando desde el menú inicial para el modo trial, presiona Unlock Full Game.
        private void MainMenu_UnlockFullGameEventHandler()
        {
            // Opens the purchase flow from the main menu's unlock item.
            ShowBuy();
        }

        // Eventos comunes.

        public void NewGame_EventHandler()
        {
            // The game is started before the menu is hidden, so the first gameplay frame already
            // shows the new deal.
            Gameplay.StartNewGame();
            DisableMenu();
        }

        public void AskIfMoveOnlyOneMenu_MovePileEventHandler()
        {
            // The menu is hidden before the move runs. The MovePile item passes false, and the
            // MoveOne item below passes true.
            DisableMenu();
            Gameplay.PerformMovement(false);
        }
        public void AskIfMoveOnlyOneMenu_MoveOneEventHandler()
        {
            DisableMenu();
            Gameplay.PerformMovement(true);
        }

        // Muestra la vista para comprar el juego completo.
        private bool ShowBuy()
        {
            // The full version returns true without opening anything.
            if (!Globals.IsTrial)
                return true;

            bool Success = true;
            try
            {
                // Opens the marketplace for the pad that last gave input.
                Guide.ShowMarketplace(Input.LastUsedPlayerIndex);
            }
            catch
            {
                Success = false;
                // On any exception it shows an asynchronous error box with a single OK button,
                // default index 0, and no callback.
                Guide.BeginShowMessageBox(Texts.CantBuyMessageBox_Title, Texts.CantBuyMessageBox_Text, new string[] { Texts.OKMessageBox_Button }, 0, MessageBoxIcon.Error, null, null);
            }

            return Success;
        }




        // Cuando desde el menú de opciones presiona seleccionar fondo.
        private void OptionsMenu_SelectBackgroundEventHandler()
        {
            LoadBackgroundMenu();
        }

        // Cuando desde el menú de opciones cambia la vibración.
        private void OptionsMenu_VibrationEventHandler()
        {
            // Same effect as pressing Left or Right on the vibration row in Update.
            Globals.Options.VibrationEnabled = !Globals.Options.VibrationEnabled;
        }

        // Cuando desde el menú de opciones cambia la animación del cursor.
        private void OptionsMenu_CursorAnimationEventHandler()
        {
            Globals.Options.CursorAnimationEnabled = !Globals.Options.CursorAnimationEnabled;
        }

        // Cuando desde el menú de opciones cambia los movimientos automáticos.
        private void OptionsMenu_AutomaticMovementsEventHandler()
        {
            Globals.Options.AutomaticMovesEnabled = !Globals.Options.AutomaticMovesEnabled;
        }

        // Cuando desde el menú de opciones regresa: guarda las opciones y vuelve al menú de inicio.
        private void OptionsMenu_BackAndSaveEventHandler()
        {
            // Options are saved before the screen changes, so the settings edited here persist.
            Globals.SaveOptions();
            LoadMainMenu();
        }

    }
}
