/// <summary>
/// Screens and modes the menu can be in, including in-game play.
/// </summary>
public enum MenuState
{
	MainMenu,
	Play,
	Confirmation,
	Fight,
	Tutorial,
	Armory,
	SkillTree,
	Challenges,
	Shop,
	Tapjoy,
	Credits,
	Options,
	InGame
}
