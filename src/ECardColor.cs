/*
 * Defines the two card colors, black and red.
 */
namespace PrineRen
{
	enum ECardColor
	{
		Black,
		Red
	}
}
