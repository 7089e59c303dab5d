/// <summary>
/// Track name constants; unlike the sound keys, most values are upper case and some contain spaces
/// or dashes, so callers must pass them exactly as spelled.
/// </summary>
public class SoundtracksNamesList
{
	public const string MENU_THEME = "MAIN THEME";

	public const string PRISON = "PRISON";

	public const string BAR = "BAR";

	public const string DESERT = "TUM_-_DESERT";

	public const string SKOLKOVO = "SKOLKOVO";

	public const string MITINO = "MITINO";

	public const string WASTELAND = "WASTELAND";

	public const string UNDERGROUND = "UNDERGROUND";

	public const string RADIOACTIVE_RIVER = "RADIOACTIVE RIVER";

	public const string SANFRAN = "SAN FRANCISCO";

	/// <summary>
	/// FURGON and SAD_PIANO use lower-case values.
	/// </summary>
	public const string FURGON = "furgon";

	public const string SAD_PIANO = "sad_piano";
}
