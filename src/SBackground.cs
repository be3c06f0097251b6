/*
 * Groups a background's full texture, its thumbnail texture and its file name.
 */
using Microsoft.Xna.Framework.Graphics;

namespace PrineRen
{
	struct SBackground
	{
		public Texture2D	Texture;
		public Texture2D	ThumbnailTexture;
		public string		FileName;
	}
}
