/*
 * Entry point that creates the game, runs it, and disposes it when Run returns.
 */
namespace PrineRen
{
	static class Program
	{
		static void Main( string[] args )
		{
			using (MyGame Game = new MyGame( ))
			{
				Game.Run( );
			}
		}
	}
}
