/*
 * Holds the game service's achievement and leaderboard identifiers as compile-time string
 * constants, so callers use a field name instead of retyping the id string. Because they are
 * const, the values are copied into calling code at compile time, and a change reaches other
 * assemblies only once those are recompiled. Achievements and the five leaderboards are
 * interleaved in no grouped order, so finding an entry means searching by name.
 */
using UnityEngine;

/// <summary>
/// Static class with only constants; nothing here is created or changed at run time.
/// </summary>
public static class GoogleConstSave
{
	/// <summary>
	/// Level achievements exist for 10 through 90 in steps of ten plus achievement_max_level,
	/// spread through the list rather than in sequence.
	/// </summary>
	public const string achievement_level_60 = "ACHIEVEMENT_LEVEL_60_ID";
	/// <summary>
	/// Leaderboard ids share this class with achievement ids; only the leaderboard prefix on the
	/// field and value tells them apart.
	/// </summary>
	public const string leaderboard_most_wins_as_a_zombie = "LEADERBOARD_MOST_WINS_AS_A_ZOMBIE_ID";
	public const string achievement_zombie_training_wheels = "ACHIEVEMENT_ZOMBIE_TRAINING_WHEELS_ID";
	/// <summary>
	/// Field name and value keep the spelling shown; renaming the field breaks every caller that
	/// refers to it.
	/// </summary>
	public const string achievement_just_the_way_i_likt_it = "ACHIEVEMENT_JUST_THE_WAY_I_LIKT_IT_ID";
	public const string achievement_zombie_school_graduate = "ACHIEVEMENT_ZOMBIE_SCHOOL_GRADUATE_ID";
	public const string achievement_powaaaaaaaaah = "ACHIEVEMENT_POWAAAAAAAAAH_ID";
	public const string achievement_bank_job_newbie = "ACHIEVEMENT_BANK_JOB_NEWBIE_ID";
	public const string achievement_i_can_race_all_night = "ACHIEVEMENT_I_CAN_RACE_ALL_NIGHT_ID";
	public const string achievement_level_30 = "ACHIEVEMENT_LEVEL_30_ID";
	public const string achievement_all_these_flags_belong_to_me = "ACHIEVEMENT_ALL_THESE_FLAGS_BELONG_TO_ME_ID";
	public const string achievement_wilee_sky = "ACHIEVEMENT_WILEE_SKY_ID";
	public const string achievement_help_im_drowning = "ACHIEVEMENT_HELP_IM_DROWNING_ID";
	public const string achievement_are_you_guys_even_trying = "ACHIEVEMENT_ARE_YOU_GUYS_EVEN_TRYING_ID";
	public const string achievement_level_70 = "ACHIEVEMENT_LEVEL_70_ID";
	public const string achievement_found_a_wrench = "ACHIEVEMENT_FOUND_A_WRENCH_ID";
	public const string achievement_max_level = "ACHIEVEMENT_MAX_LEVEL_ID";
	public const string achievement_level_40 = "ACHIEVEMENT_LEVEL_40_ID";
	/// <summary>
	/// The constant is only an id string; nothing here says how the scores behind it are computed.
	/// </summary>
	public const string leaderboard_zombie_survivor_win_rate = "LEADERBOARD_ZOMBIE_SURVIVOR_WIN_RATE_ID";
	public const string achievement_i_could_race_all_day = "ACHIEVEMENT_I_COULD_RACE_ALL_DAY_ID";
	public const string achievement_sos = "ACHIEVEMENT_SOS_ID";
	public const string achievement_time_to_buy_an_island = "ACHIEVEMENT_TIME_TO_BUY_AN_ISLAND_ID";
	public const string achievement_priority_mail = "ACHIEVEMENT_PRIORITY_MAIL_ID";
	public const string achievement_zombie_tamer = "ACHIEVEMENT_ZOMBIE_TAMER_ID";
	public const string achievement_youve_got_green_on_you = "ACHIEVEMENT_YOUVE_GOT_GREEN_ON_YOU_ID";
	public const string achievement_welcome_to_real_car_racing = "ACHIEVEMENT_WELCOME_TO_REAL_CAR_RACING_ID";
	public const string achievement_level_80 = "ACHIEVEMENT_LEVEL_80_ID";
	public const string achievement_level_10 = "ACHIEVEMENT_LEVEL_10_ID";
	public const string achievement_the_flag_emperor = "ACHIEVEMENT_THE_FLAG_EMPEROR_ID";
	public const string achievement_scrooge = "ACHIEVEMENT_SCROOGE_ID";
	public const string achievement_flag_hoarder = "ACHIEVEMENT_FLAG_HOARDER_ID";
	public const string achievement_gonna_need_a_bigger_vault = "ACHIEVEMENT_GONNA_NEED_A_BIGGER_VAULT_ID";
	public const string achievement_pocket_money = "ACHIEVEMENT_POCKET_MONEY_ID";
	public const string achievement_the_flag_conqueror = "ACHIEVEMENT_THE_FLAG_CONQUEROR_ID";
	public const string achievement_cant_touch_this = "ACHIEVEMENT_CANT_TOUCH_THIS_ID";
	/// <summary>
	/// Per-game leaderboards for coins, flags and endurance laps are scattered: here, a few entries
	/// below, and near the end.
	/// </summary>
	public const string leaderboard_coins_collected_in_1_game = "LEADERBOARD_COINS_COLLECTED_IN_1_GAME_ID";
	public const string achievement_braaaaaiiiiins = "ACHIEVEMENT_BRAAAAAIIIIINS_ID";
	public const string achievement_pretty_fly_for_a_stunt_guy = "ACHIEVEMENT_PRETTY_FLY_FOR_A_STUNT_GUY_ID";
	public const string achievement_level_50 = "ACHIEVEMENT_LEVEL_50_ID";
	public const string leaderboard_flags_collected_in_1_game = "LEADERBOARD_FLAGS_COLLECTED_IN_1_GAME_ID";
	public const string achievement_penny_pincher = "ACHIEVEMENT_PENNY_PINCHER_ID";
	public const string achievement_art_of_the_zombie = "ACHIEVEMENT_ART_OF_THE_ZOMBIE_ID";
	public const string achievement_clutch_finish = "ACHIEVEMENT_CLUTCH_FINISH_ID";
	public const string achievement_groovy_baby = "ACHIEVEMENT_GROOVY_BABY_ID";
	public const string achievement_just_passin_through = "ACHIEVEMENT_JUST_PASSIN_THROUGH_ID";
	public const string achievement_special_delivery = "ACHIEVEMENT_SPECIAL_DELIVERY_ID";
	public const string achievement_level_90 = "ACHIEVEMENT_LEVEL_90_ID";
	public const string achievement_level_20 = "ACHIEVEMENT_LEVEL_20_ID";
	public const string achievement_tree_hugger = "ACHIEVEMENT_TREE_HUGGER_ID";
	public const string achievement_this_one_is_mine = "ACHIEVEMENT_THIS_ONE_IS_MINE_ID";
	public const string achievement_not_gone_according_to_plan = "ACHIEVEMENT_NOT_GONE_ACCORDING_TO_PLAN_ID";
	/// <summary>
	/// The field name holds a double underscore while the value holds a single one, so field and
	/// value do not match by a simple change of case.
	/// </summary>
	public const string leaderboard_race_mode_endurance__most_laps_in_1_game = "LEADERBOARD_RACE_MODE_ENDURANCE_MOST_LAPS_IN_1_GAME_ID";
	/// <summary>
	/// Last entry; new ids can be added anywhere, since nothing depends on their order.
	/// </summary>
	public const string achievement_i_like_flags = "ACHIEVEMENT_I_LIKE_FLAGS_ID";
}
