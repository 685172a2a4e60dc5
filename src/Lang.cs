/// <summary>
/// Game language; the names are Resources folder names and PL must be 0.
/// </summary>
public enum Lang
{
	PL = 0,
	EN,
	PK,
};
