/// <summary>
/// Collects named string constants, grouped by feature with blank lines, all declared public const.
/// Being const, each value is fixed at compile time and embedded wherever it is referenced, so code
/// in another assembly keeps an old string until it is rebuilt. The string, not the constant's
/// name, is what counts; several names differ from their strings in spelling or wording. Every
/// literal here is distinct. One entry is a {0} template and two are prefixes ending in an
/// underscore, so those yield full keys only after a value is added.
/// </summary>
public static class PrefKeys
{
    public const string REPORT_FIELDS = "report_fields";
    public const string IS_INFINITE_INK = "is_infinite_ink";
    public const string IS_QUIET_SOUND = "is_quiet_sound";
    public const string IS_QUIET_MUSIC = "is_quiet_music";

    public const string PREF_KEY_FREE_INK = "free_ink";
    public const string PREF_KEY_USE_GIFT_INK_COUNT = "use_gift_ink_count";
    public const string PREF_KEY_LAST_GET_GIFT_INK_TIME = "last_get_gift_ink_time";

    public const string PREF_KEY_USE_SHOP_FREE_INK_COUNT = "use_shop_free_ink_count";
    public const string PREF_KEY_LAST_GET_SHOP_FREE_INK_TIME = "last_get_shop_free_ink_time";
    /// <summary>
    /// The name spells FALIURE but the value is level_failure_times; lookups through this constant
    /// use the value, so renaming the constant alone leaves the key unchanged.
    /// </summary>
    public const string PREF_KEY_LEVEL_FALIURE_TIMES = "level_failure_times";

    public const string PREF_KEY_HINT_REWARD_REMIND_DIALOG_SHOWN = "hint_reward_remind_dialog_shown";
    public const string PREF_KEY_INK_SUPPLY_REMIND = "ink_supply_remind";
    public const string PREF_KEY_SHOWN_MORE_INK_GUIDE = "shown_more_ink_guide";
    public const string PREF_KEY_SHOWN_COST_COINS_FOR_HINT = "shown_cost_coins_for_hint";
    public const string PREF_KEY_SHOWN_NAV_BAR_COST_COINS_FOR_HINT = "shown_nav_bar_cost_coins_for_hint";
    /// <summary>
    /// The value reads show_protal_tip, which differs from the constant's wording; editing the
    /// string would make it a different key from the one matched before.
    /// </summary>
    public const string PREF_KEY_SHOWN_PORTAL_TIP = "show_protal_tip";
    public const string PREF_KEY_SHOWN_CHALLENGE_GUIDE_1 = "show_challenge_guide_1";
    public const string PREF_KEY_SHOWN_CHALLENGE_GUIDE_2 = "show_challenge_guide_2";
    public const string PREF_KEY_SHOWN_CHALLENGE_GUIDE1_COUNT = "show_challenge_guide1_count";
    public const string PREF_KEY_SHOWN_CHALLENGE_GUIDE2_COUNT = "show_challenge_guide2_count";

    public const string PREF_KEY_SHOWN_CHALLENGE_GUIDE3_COUNT = "show_challenge_guide3_count";

    public const string PREF_KEY_IS_GOT_TUTORIA_COIN = "is_got_tutoria_coin";

    /// <summary>
    /// The constant name and its string are spelled differently; only the string forms the key.
    /// </summary>
    public const string PREF_KEY_SHOWN_NOTIFICATIN_GUIDE = "show_notification_guide";
    public const string PREF_KEY_REQUEST_NOTIFICATION = "request_notification";
    public const string PREF_KEY_CHALLENGE_NEW_BADGE = "challenge_new_badge";

    public const string PREF_KEY_NO_ADS_FIRST_TIME = "no_ads_first_time";
    public const string PREF_KEY_NO_ADS_END_TIME = "no_ads_end_time";

    public const string PREF_KEY_IS_FIRST_PLAY = "is_first_play";
    public const string PREF_KEY_EVER_USED_HINT = "ever_used_hint";
    public const string PREF_KEY_EVER_SHOW_FREE_COIN_GUIDE = "ever_show_free_coin_guide";
    public const string PREF_KEY_EVER_SHOW_ERASER_GUIDE = "ever_show_eraser_guide";
    public const string PREF_KEY_IS_FIRST_OPEN_SHOP = "is_first_open_shop";
    public const string PREF_KEY_EVER_SHOW_STICKMAN_GUIDE = "ever_show_stickman_guide";
    public const string PREF_KEY_NO_ADS_ENTERY_IN_WIN_PAGE = "no_ads_entery_in_win_page";
    public const string PREF_KEY_NO_ADS_TUTORIAL = "no_ads_tutorial";
    public const string PREF_KEY_IS_SHOW_FIRST_FAIL_HINT_GUIDE = "is_show_first_fail_hint_guide";
    public const string PREF_KEY_IS_SHOW_NEXT_BTN_GUIDE = "is_show_next_btn_guide";
    public const string PREF_KEY_IS_SHOW_VIDEO_BTN_GUIDE = "is_show_video_btn_guide";
    public const string PREF_KEY_IS_SHOW_BEST_SOLUTION_GUIDE = "is_show_best_solution_guide";
    /// <summary>
    /// This value and the next both contain enrty; changing that spelling produces a different key
    /// string.
    /// </summary>
    public const string PREF_KEY_IS_SHOW_STAGE_ENTRY_GUIDE = "is_show_stage_enrty_guide";
    public const string PREF_KEY_IS_SHOW_STAGE_STICK_UPGRADE_ENTRY_GUIDE = "is_show_stage_stick_upgrade_enrty_guide";
    public const string PREF_KEY_IS_FIRST_FAIL = "is_first_fail";
    public const string PREF_KEY_IS_SHOW_HINT = "is_show_hint";
    public const string PREF_KEY_IS_FREE_SPIN_REWARD_USED = "is_free_spin_reward_used";

    //event name
    public const string APPEVENT_REWARD_VIDEO = "appevent_reward_video";
    public const string APPEVENT_HINT = "appevent_hint";

    /// <summary>
    /// Ends in an underscore, so it acts as a prefix; appending 12 gives appevent_level_12.
    /// </summary>
    public const string APPEVENT_LEVEL_ = "appevent_level_";
    public const string GUIDE_CHALLENGE_REVIVE_FIRST_TIME = "guide_challenge_revive_first_time";

    public const string PREF_KEY_REWARDED_AD_VIEW_COUNT = "rewarded_ad_view_count";


    public const string LAST_SHOW_INTERSTIAL_AD_TIME = "last_show_interstial_ad_time";

    /// <summary>
    /// The name starts with LAST_ but the string does not; the string alone is the key.
    /// </summary>
    public const string LAST_GET_SUPERIOR_BUNDLE_COIN_TIME = "get_superior_bundle_coin_time";
    public const string SHOW_SUPERIOR_BUNDLE_ENTRY_COUNT = "show_superior_bundle_entry_count";
    public const string PREF_KEY_FREE_COINS_END_TIME = "free_coins_end_time";
    /// <summary>
    /// Another prefix ending in an underscore: concatenating 2 yields challenge_max_score_2, which
    /// cannot clash with any whole key in this class because none starts this way.
    /// </summary>
    public const string CHALLENGE_MAX_SCORE_ = "challenge_max_score_";
    public const string PREF_KEY_SUPER_BUNDLE_END_TIME = "super_bundle_end_time";

    public const string IS_SHOW_STICK_GUIDE = "is_show_stick_guide";
    public const string IS_SHOW_DREAM_GUIDE = "is_show_dream_guide";

    public const string IS_SHOW_STAGE_UPGRADE_GUIDE = "is_show_stage_upgrade_guide";
    public const string IS_SHOW_STICKMAN_UPGRADE_GUIDE = "is_show_stickman_upgrade_guide";
    public const string STAGE_UPGRADE_GUIDE_LEVELS = "stage_upgrade_guide_levels";
    public const string IS_SHOW_WP_STAGE_UPGRADE_GUIDE = "is_show_wp_stage_upgrade_guide";

    public const string LEVEL_START_TIME = "level_start_time";

    public const string PREF_KEY_STAGE_ITEM_LEVEL = "stage_item_level";
    public const string PREF_KEY_STAGE_STICKMAN_LEVEL = "stage_stickman_level";
    public const string PREF_KEY_STAGE_LEVEL = "stage_level";
    public const string PREF_KEY_STAGE_SELECTED_STICKMAN_LEVEL = "stage_selected_stickman_level";
    public const string PREF_KEY_STAGE_SELECTED_STICKMAN_ID = "stage_selected_stickman_id";
    /// <summary>
    /// A composite format string: string.Format with 3 as the argument yields
    /// stage_unlocked_stickman_3, so each argument value gets its own key.
    /// </summary>
    public const string PREF_KEY_STAGE_UNLOCKED_STICKMAN_FORMAT_ID = "stage_unlocked_stickman_{0}";

    public const string PREF_KEY_WELCOME_BACK_FIRST_TIME = "welcome_back_first_time";
    public const string PREF_KEY_WELCOME_BACK_SHOW_TIME = "welcome_back_show_time";

    /// <summary>
    /// The name has a PREF_LAST prefix, while the string is just float_pig_show_time.
    /// </summary>
    public const string PREF_LAST_FLOAT_PIG_SHOW_TIME = "float_pig_show_time";
    public const string PREF_FREE_BOOST_TIMES = "free_boost_times";
    public const string PREF_DOUBLE_COINS_FUNC_ENABLE = "double_coins_func_enable";
    public const string PREF_DOUBLE_COINS_FUNC_START_TIME = "double_coins_func_start_time";
    public const string IS_SHOW_BOOST_REWARD_GUIDE = "is_show_boost_reward_guide";
    public const string IS_GOT_FREE_DOUBLE_COINS = "is_got_free_double_coins";
    public const string FREE_FLOAT_PIG_COUNT = "free_float_pig_count";
    public const string FREE_SKIP_LEVEL_COUNT = "free_skip_level_count";

    public const string ENERGY_VOLUME = "energy_volume";
    public const string ENERGY_RESTORE_NEXT_TIME = "energy_restore_next_time";
    public const string ENERGY_RESTORED_TIME = "energy_restored_time";

    public const string CURRENT_ISLAND = "current_island";
    public const string COMPLETED_TASK_ORDER = "completed_task_order";

    public const string PREF_KEY_AD_BOX_ENABLE_END_TIME = "ad_box_enable_end_time";

}
