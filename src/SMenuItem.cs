using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using System.Runtime.CompilerServices;
using System;
namespace PrineRen
{
	class SMenuItem
	{
		public string Text;
		public bool Disabled;

		public delegate void ExecuteEventHandler();
		private ExecuteEventHandler m_ExecuteEvent;
		public event ExecuteEventHandler ExecuteEvent
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { m_ExecuteEvent = (ExecuteEventHandler)System.Delegate.Combine(m_ExecuteEvent, value); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { m_ExecuteEvent = (ExecuteEventHandler)System.Delegate.Remove(m_ExecuteEvent, value); }
		}

		public void Execute()
		{
			if (Disabled == false)
			{
				if (m_ExecuteEvent != null)
				{
					CGameMenu.LastPlayingSound = Sounds.MenuSelect.CreateInstance();
					CGameMenu.LastPlayingSound.Play();
					m_ExecuteEvent();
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
				NewItem.m_ExecuteEvent += ExecuteMethod;
			}
			
			return NewItem;
		}
	}
}
