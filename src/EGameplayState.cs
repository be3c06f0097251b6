/*
 * Enumerates gameplay phases; NoGame comes first, so it is the default value.
 */
namespace PrineRen
{
	enum EGameplayState
	{
		NoGame,
		PopulatingPiles,
		Playing,
		Completing
	}
}
