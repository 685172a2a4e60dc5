/// <summary>
/// State of GameStatic.activateGame.
/// </summary>
public enum ActivationStatus
{
	NONE,
	PROCESS,
	ERROR,
	INVALID_SERIAL,
	BLOCK_SERIAL,
	CORRECT,
};
