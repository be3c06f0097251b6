/*
 * Runs the game loop: it sets up a fixed-step, vsynced window, loads sounds, songs and textures,
 * and then updates and draws gameplay and the menu each frame once a storage device exists.
 * Options, best times and music start on the first update that has a device. After that, music
 * advances through the playlist whenever a song stops, and it restarts when the game regains
 * control of the media player.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Input;
using System;
using PrineRen;

namespace PrineRen
{
	public class MyGame : Game
	{
		public GraphicsDeviceManager MyGraphicsDeviceManager;
		public SpriteBatch MySpriteBatch;
		public int FramesPerSecond;
		public MyGame()
		{
			Globals.GameInstance = this;
			MyGraphicsDeviceManager = new GraphicsDeviceManager(this);
			Content.RootDirectory = "Content";
			MyGraphicsDeviceManager.PreferredBackBufferWidth = Constants.ScreenWidth;
			MyGraphicsDeviceManager.PreferredBackBufferHeight = Constants.ScreenHeight;
			MyGraphicsDeviceManager.SynchronizeWithVerticalRetrace = true;
			IsFixedTimeStep = true;

			Components.Add(new GamerServicesComponent(this));
		}

		protected override void Initialize()
		{
			// base.Initialize calls LoadContent, so textures and sounds exist before the menu and
			// gameplay are built below.
			base.Initialize();

			Texts.LoadEnglish();

			// The rate is derived from the target step: 1/60 s rounds to 60, and a result of 0
			// falls back to 60.
			FramesPerSecond = (int)Math.Round(1 / TargetElapsedTime.TotalSeconds);
			if (FramesPerSecond == 0)
			{
				FramesPerSecond = 60;
			}

			Globals.Menu = new CGameMenu();
			Globals.Menu.LoadMainMenu();
			Gameplay.Initialize();
		}

		protected override void LoadContent()
		{
			MySpriteBatch = new SpriteBatch(GraphicsDevice);
			Sounds.LoadContent(Content);
			Songs.LoadContent(Content);
			Textures.LoadContent(Content);
        }

		protected override void UnloadContent()
		{
		}

		bool IsFirstUpdate = true;
		bool MediaPlayerGameHasControl = true;
		bool PreviousMediaPlayerGameHasControl;
		protected override void Update(GameTime gameTime)
		{
			base.Update(gameTime);
            PreviousMediaPlayerGameHasControl = MediaPlayerGameHasControl;
            MediaPlayerGameHasControl = MediaPlayer.GameHasControl;
			// Skipped until the first-update block has started the playlist.
			if (!IsFirstUpdate)
			{
				if (MediaPlayerGameHasControl && !PreviousMediaPlayerGameHasControl)
				{
					try
					{
						MediaPlayer.Play(Songs.Playlist[Songs.CurrentSongIndex]);
					}
					catch
					{

					}
				}
			}

			// While the Guide is shown or the window is inactive, all game logic pauses.
			if (Guide.IsVisible || IsActive == false)
			{
				return;
			}

			MyStorageDevice.Update();

			if (MyStorageDevice.Device != null)
			{
				// Options and best times need the storage device, so this one-time setup waits
				// until it exists.
				if (IsFirstUpdate)
				{
					Globals.LoadOptions();
					Globals.LoadBestTimes();
					MediaPlayer.IsRepeating = false;
					MediaPlayer.Play(Songs.Playlist[Songs.CurrentSongIndex]);
					MediaPlayer.MediaStateChanged += MediaStateChangedEventHandler;
					IsFirstUpdate = false;
				}

				Input.Update();
				Gameplay.Update();
				Globals.Menu.Update();
				Vibration.Update();
				UpdateWindowsAndDebugSpecific();
			}
		}

		/// <summary>
		/// Moves to the next song with wraparound, but only when playback has stopped while the
		/// game owns the player; for example, with 3 songs, index 2 becomes 0.
		/// </summary>
		private void MediaStateChangedEventHandler(object sender, System.EventArgs e)
		{
			if ((MediaPlayer.State == MediaState.Stopped & MediaPlayer.GameHasControl == true))
			{
				Songs.CurrentSongIndex += 1;
				if (Songs.CurrentSongIndex > (Songs.Playlist.Count - 1))
				{
					Songs.CurrentSongIndex = 0;
				}
				MediaPlayer.Play(Songs.Playlist[Songs.CurrentSongIndex]);
			}
		}

		public void UpdateWindowsAndDebugSpecific()
		{
		}
		protected override void Draw(GameTime gameTime)
		{
			// Until a storage device exists, only black is drawn, which matches Update skipping
			// all game logic.
			if (MyStorageDevice.Device == null)
			{
				GraphicsDevice.Clear(Color.Black);
				return;
			}

			GraphicsDevice.Clear(Color.Black);
			MySpriteBatch.Begin();

			// The background is drawn first, then gameplay, then the menu, so each later draw
			// covers the earlier ones.
			MySpriteBatch.Draw(Globals.Options.BackgroundTexture, new Vector2(0, 0), Color.White);
			Gameplay.Draw(MySpriteBatch);
			Globals.Menu.Draw(MySpriteBatch);

			MySpriteBatch.End();
			base.Draw(gameTime);
		}
	}
}
