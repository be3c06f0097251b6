/*
 * Enumerates four suits by single letters: C, D, H and S.
 */
namespace PrineRen
{
	enum ECardSuit
	{
		C,
		D,
		H,
		S
	}
}
