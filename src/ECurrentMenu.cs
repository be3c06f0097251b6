/*
 * Enumerates the menu screens; None comes first, so it is the enum's default value.
 */
namespace PrineRen
{
	public enum ECurrentMenu
	{
		None,
		Main,
		NewGameConfirmation,
		ExitConfirmation,
		Congratulations,
		BestTimes,
		Options,
		Background,
		HelpControls,
		HelpRules,
		Credits,
		DemoAdForMovementLimit,
		DemoAdForHighScores,
		NotEnoughEmptyPlaces,
		NoMoves,
		AskIfMoveOnlyOne
	}
}
