/// <summary>
/// On-screen card symbol shown by TextManager.
/// </summary>
public enum SymbolType
{
	SymbolIntro,
	SymbolPour,
	SymbolWrong,
};
