/// <summary>
/// String constants naming sound effects, so callers share one spelling of each key instead of
/// repeating literals. Being const, each value is copied into calling code at compile time, so
/// changing a value needs every caller recompiled. Several constant names differ from their values,
/// so search usages by value as well as by name.
/// </summary>
public class SoundsNamesList
{
	public const string PLASMA_SHOT_1 = "plasma_shot_1";

	public const string ROACH_DEATH = "roach_death";

	public const string AK47_SHOT = "ak47_shot";

	public const string KICK_1 = "kick_1";

	public const string KICK_2 = "kick_2";

	public const string GOPNIK_DEATH_1 = "gopnik_death_1";

	public const string GOPNIK_DEATH_2 = "gopnik_death_2";

	public const string PUNCH_1 = "punch_1";

	public const string PUNCH_2 = "punch_2";

	public const string REVOLVER_SHOT = "revolver_shot";

	public const string PLASMA_SHOT_2 = "plasma_shot_2";

	public const string FOOTSTEP_1 = "footstep_1";

	public const string FOOTSTEP_2 = "footstep_2";

	public const string JUMP = "jump";

	/// <summary>
	/// The value is toxic_water, not the constant's own spelling.
	/// </summary>
	public const string TOXIC_REAVER = "toxic_water";

	public const string POLICE_CAR_1 = "police_car";

	public const string HELICOPTER_2 = "helicopter2";

	public const string ROCKET_LAUNCH = "rocket_launch";

	public const string SHORT_DIGITAL_SOUND = "short_digital_sound";

	/// <summary>
	/// TYPE and TYPE_1 through TYPE_5 are six distinct keys.
	/// </summary>
	public const string TYPE = "type";

	public const string TYPE_1 = "type1";

	public const string TYPE_2 = "type2";

	public const string TYPE_3 = "type3";

	public const string TYPE_4 = "type4";

	public const string TYPE_5 = "type5";

	/// <summary>
	/// EXPLOSION_1 maps to the unsuffixed explosion key, while EXPLOSION_2 adds a 2.
	/// </summary>
	public const string EXPLOSION_1 = "explosion";

	public const string MENU_SOUND_1 = "menu_sound";

	public const string MENU_SOUND_2 = "menu_sound2";

	public const string MENU_SOUND_3 = "menu_sound3";

	public const string MENU_SOUND_4 = "menu_sound4";

	public const string EARTHQUAKE = "earthquake";

	public const string DOOR = "door";

	public const string POLICE_CAR_2 = "police_car2";

	public const string BROKEN_WINDOW = "broken_window";

	public const string CANNON_1 = "cannon";

	public const string HELICOPTER = "helicopter";

	public const string OCEAN = "ocean";

	public const string EXPLOSION_2 = "explosion2";

	public const string CANNON_2 = "cannon2";
}
