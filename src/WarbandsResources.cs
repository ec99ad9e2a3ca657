/// <summary>
/// Global-namespace table of 27 achievement id strings. Each value is its field name upper-cased,
/// with the achievement_ prefix turned into ACHIEVEMENT_ID_; for example, achievement_lone_tiger
/// gives ACHIEVEMENT_ID_LONE_TIGER. Because the fields are const, the strings are copied into each
/// calling assembly at compile time, so a changed value needs those callers rebuilt.
/// </summary>
public static class WarbandsResources
{

    /// <summary>
    /// This follows the same pattern as GPGSIds.achievement_test, so a new field named
    /// achievement_x would hold ACHIEVEMENT_ID_X.
    /// </summary>
    public const string achievement_last_stand = "ACHIEVEMENT_ID_LAST_STAND";
    public const string achievement_true_champion = "ACHIEVEMENT_ID_TRUE_CHAMPION";
    public const string achievement_shogun_sword = "ACHIEVEMENT_ID_SHOGUN_SWORD";
    public const string achievement_from_afar = "ACHIEVEMENT_ID_FROM_AFAR";
    public const string achievement_gekokujo = "ACHIEVEMENT_ID_GEKOKUJO";
    public const string achievement_last_man_standing = "ACHIEVEMENT_ID_LAST_MAN_STANDING";
    public const string achievement_golden_river = "ACHIEVEMENT_ID_GOLDEN_RIVER";
    public const string achievement_hand_of_fate = "ACHIEVEMENT_ID_HAND_OF_FATE";
    public const string achievement_elite_warriors = "ACHIEVEMENT_ID_ELITE_WARRIORS";
    public const string achievement_hand_of_nemesis = "ACHIEVEMENT_ID_HAND_OF_NEMESIS";
    public const string achievement_shoguns_favourite = "ACHIEVEMENT_ID_SHOGUNS_FAVOURITE";
    public const string achievement_skilled_warriors = "ACHIEVEMENT_ID_SKILLED_WARRIORS";
    public const string achievement_deadly_force = "ACHIEVEMENT_ID_DEADLY_FORCE";
    public const string achievement_peasant_scum = "ACHIEVEMENT_ID_PEASANT_SCUM";
    public const string achievement_i_am_death = "ACHIEVEMENT_ID_I_AM_DEATH";
    public const string achievement_hand_of_justice = "ACHIEVEMENT_ID_HAND_OF_JUSTICE";
    public const string achievement_daimyo_sword = "ACHIEVEMENT_ID_DAIMYO_SWORD";
    public const string achievement_lone_tiger = "ACHIEVEMENT_ID_LONE_TIGER";
    public const string achievement_golden_ocean = "ACHIEVEMENT_ID_GOLDEN_OCEAN";
    public const string achievement_invincible_hero = "ACHIEVEMENT_ID_INVINCIBLE_HERO";
    public const string achievement_sharpshooter = "ACHIEVEMENT_ID_SHARPSHOOTER";
    public const string achievement_marksman = "ACHIEVEMENT_ID_MARKSMAN";
    public const string achievement_golden_creek = "ACHIEVEMENT_ID_GOLDEN_CREEK";
    public const string achievement_easy_does_it = "ACHIEVEMENT_ID_EASY_DOES_IT";
    /// <summary>
    /// The value keeps this field's spelling, ASSASIN, so any string comparison must match it
    /// exactly.
    /// </summary>
    public const string achievement_assasin = "ACHIEVEMENT_ID_ASSASIN";
    public const string achievement_samurai_sword = "ACHIEVEMENT_ID_SAMURAI_SWORD";
    public const string achievement_veteran_warriors = "ACHIEVEMENT_ID_VETERAN_WARRIORS";
}
