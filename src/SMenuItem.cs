/*
 * Holds a menu entry's text, a disabled flag and an event; CreateNew builds one, and Execute plays
 * the select sound and raises the event.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using System;
namespace PrineRen
{
	class SMenuItem
	{
		public string Text;
		public bool Disabled;

		public delegate void ExecuteEventHandler();
		public event ExecuteEventHandler ExecuteEvent;

		public void Execute()
		{
			// Disabled items and items with no handler do nothing at all, not even the sound.
			if (Disabled == false)
			{
				if (ExecuteEvent != null)
				{
					CGameMenu.LastPlayingSound = Sounds.MenuSelect.CreateInstance();
					CGameMenu.LastPlayingSound.Play();
					ExecuteEvent();
				}
			}
		}

		public static SMenuItem CreateNew(string Text, ExecuteEventHandler ExecuteMethod, bool Disabled)
		{
			SMenuItem NewItem = new SMenuItem();
			NewItem.Text = Text;
			NewItem.Disabled = Disabled;

			if (ExecuteMethod != null)
			{
				NewItem.ExecuteEvent += ExecuteMethod;
			}
			
			return NewItem;
		}
	}
}
