/*
 * Enumerates four card locations: cell, foundation, pile and stock.
 */
namespace PrineRen
{
	enum ECardLocation
	{
		Cell,
		Foundation,
		Pile,
		Stock
	}
}
