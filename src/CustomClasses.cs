/*
 * Declares the game's shared enumerations (difficulty, companions, time-of-day values,
 * checkpoints, travel targets, tutorial steps, dialogue turns and states, boss actions, road
 * positions, speech actions and achievements) plus the MoveDir value pair. SpeechAction is the
 * only enum that sets a value. Every other enum numbers its members from zero in declaration
 * order. Inserting or reordering members therefore changes the integer behind each name wherever
 * those integers are stored or cast.
 */
using UnityEngine;

public enum Complexity
{
    easy,
    normal,
    hard
}

public enum Companion
{
    Buryatka,
    Kate,
    Wlg
}

public enum Weather
{
    morning,
    day,
    evening,
    night
}

/// <summary>
/// none is 0, so a CheckPoint field left at its default reads as none.
/// </summary>
public enum CheckPoint
{
    none,
    bar1,
    mitino,
    prison,
    bar2,
    nny,
    drisnya,
    bar3,
    skolkovo,
    skolkovoRoad,
    vladivostok,
    sanfran
}

public enum GoingTo
{
    toBarFromChallenge,
    toMitino,
	toBarFromMitino,
    toNNY,
    toBarFromNNY,
    toSkolkovo,
    toSanFran,
    toMap
}


/// <summary>
/// The constructor sets both fields; default(MoveDir) leaves dir at 0 and speed at 0.
/// </summary>
public struct MoveDir
{
    public int dir;
    public float speed;
    public MoveDir(int d, float s)
    {
        dir = d;
        speed = s;
    }
}

public enum TutorialSteps
{
    move,
    jump,
    hit,
    use,
    type
}

public enum DialogueTurn
{
    npcTurn,
    playerTurn
}


public enum TextDialogueState
{
    Drinking,
    CompanionGreeting,
    CompanionTalking
}

public enum RobotBossActions
{
    launch_bots,
    fire,
    move_near,
    move_far
}

public enum MoveDirection
{
    toLeft,
    toRight,
    both
}

public enum RoadPosition
{
    top,
    bottom,
    center
}

/// <summary>
/// rip_barmen_mamka is 50 and the members after it count up from there, so no two members share a
/// value.
/// </summary>
public enum SpeechAction
{
    player_speech,
    rip_screen_challenge,
    start_challenge,
    start_run,
    rip_screen_bar_mercenary,
    rip_screen_bar_merchant,
    rip_screen_bar_ass_seller,
    start_dialogue_asian,
    start_dialogue_trap,
    start_dialogue_ass_lover,
    end_dialogue,
    bar_rip_asian,
    complete_companion_asian,
    bar_rip_trap_1,
    bar_rip_trap_2,
    complete_companion_trap,
    bar_rip_kate_1,
    bar_rip_kate_2,
    complete_companion_kate,
    start_briefing,
    start_bar,
    start_policeman_talk,
    start_prison,
    start_zek,
    rip_prison_1,
    rip_prison_2,
    end_prison,
    end_thug_dialogue,
    good_answer,
    start_podsobka,
    start_securitron_fight,
    skip_securitron_fight,
    rip_bar_gorilka,
    rip_tutorial,
    start_nuclear,
    start_podsobka_dialogue,
    rip_nny_1,
    nny_sex,
    vanomas_speech,
    vanomas_speech_end,
    rip_barmen_bio,
    rip_barmen_sousage,
    /// <summary>
    /// The members before this run from 0 to 41, so no member has a value from 42 to 49. Casting
    /// one of those integers gives an unnamed SpeechAction.
    /// </summary>
    rip_barmen_mamka = 50,
    rip_securitron,
    rip_scientist,
    sousage_game,
    rip_sousage,
    skolkovo_room_complete,
    first_bogdan_speech,
    second_bogdan_speech,
    first_wlg_speech,
    end_securetron,
    rip_wlg,
    setupov_complete,
    rip_zanuda,
    zanuda_complete,
    faker_complete,
    dread_complete
}

/// <summary>
/// The blank lines only group members visually. Numbering runs on without a gap, from ach_buy_game
/// at 0 to ach_boxer at 29.
/// </summary>
public enum Achievement {
	ach_buy_game,
	ach_rip_cave,
	ach_complete_kate,
	ach_fail_kate,
	ach_complete_trap,
	ach_fail_trap,
	ach_complete_asian,
	ach_fail_asian,
	ach_kill_all_thugs,
	ach_reach_sanfran,
	ach_uneducable,
	ach_no_way_back,
	ach_bad_ending,

	ach_smart_move,
	ach_hard_to_learn,
	ach_mortal_combat,
	ach_greben,
	ach_arestant,
	ach_erudite,

	ach_your_mama_so,
	ach_culture_capital,
	ach_game_of_age,
	ach_win_todder,
	ach_doctor_todder,
	ach_laser_show,
	ach_chickenmobile,
	ach_classic,
	ach_mlg,
	ach_pill,
	ach_boxer
}
