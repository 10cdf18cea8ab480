public static class MedalUtils
{
    #region Constant Fields

    private const string BASIC_MEDAL_ICON_NAME_PREFIX = "BasicMedal";
    private const string SPECIAL_MEDAL_ICON_NAME_PREFIX = "SpecialMedal";
    private const string ALPHA_MEDAL_ICON_NAME_PREFIX = "AlphaMedal";

    private const string MEDAL_PART_NAMING = "Part";

    #endregion

    #region Public methods

    /// <summary>
    /// The sprite name is a prefix followed by the tier, with the soldier class placed before the
    /// tier for special medals, e.g. "SpecialMedal" + class + tier.
    /// </summary>
    public static string GetSpriteName( this Medal medal )
    {
        //Get proper medal sprite asset name by medal type
        if ( medal is SpecialMedal){
            // Special medals are checked first so that they get the class-specific sprite.
            var specialMedal = ( SpecialMedal )medal;
            return SPECIAL_MEDAL_ICON_NAME_PREFIX + specialMedal.SoldierClass + specialMedal.Identity.MedalTier;
		}

        if ( medal is AlphaMedal ){
            var alphaMedal = ( AlphaMedal )medal;
            return ALPHA_MEDAL_ICON_NAME_PREFIX + alphaMedal.Identity.MedalTier;
        }

        return BASIC_MEDAL_ICON_NAME_PREFIX + medal.Identity.MedalTier;
    }

    /// <summary>
    /// Part sprite names add "Part" after the medal prefix, so each part sprite name stays next to
    /// its medal sprite name.
    /// </summary>
    public static string GetSpriteName( this MedalPart medalPart ){
        //Get proper medal part sprite asset name by medal part type
        if ( medalPart is SpecialMedalPart ){
            var specialMedalPart = ( SpecialMedalPart )medalPart;
            return SPECIAL_MEDAL_ICON_NAME_PREFIX + MEDAL_PART_NAMING + specialMedalPart.SoldierClass + specialMedalPart.Identity.MedalTier;
        }

        if ( medalPart is AlphaMedalPart ){
            var alphaMedalPart = ( AlphaMedalPart )medalPart;
            return ALPHA_MEDAL_ICON_NAME_PREFIX + MEDAL_PART_NAMING + alphaMedalPart.Identity.MedalTier;
        }

        return BASIC_MEDAL_ICON_NAME_PREFIX + MEDAL_PART_NAMING + medalPart.Identity.MedalTier;
    }

    /// <summary>
    /// Returns a value indicating whether one medal is greater than, equal to, or less than another.
    /// </summary>
    /// <param name="medal1">First medal</param>
    /// <param name="medal2">Second medal</param>
    /// <returns>negative value if medal1 is less than medal 2; 0 if they are equal; positive value if medal1 is greater than medal2</returns>
    /// <exception cref="System.ArgumentNullException">If one of the specified medal is null </exception>
    public static int CompareMedals( Medal medal1, Medal medal2 ) {
        AssertUtils.NotNull( medal1, "medal1" );
        AssertUtils.NotNull( medal2, "medal2" );

        // Type is compared first, so medals of different types never mix, and medals are ordered
        // by tier only within the same type.
        if ( medal1.Type != medal2.Type ) {
            return CompareMedalTypes( medal1, medal2 );
        }

        switch ( medal1.Type ) {
            case MedalType.Special:
                // These casts rely on Special-typed medals always being SpecialMedal, which holds
                // because only SpecialMedal passes MedalType.Special.
                return CompareSpecialMedals( (SpecialMedal)medal1, (SpecialMedal)medal2 );
            default:
                return CompareMedalsTiers( medal1, medal2 );
        }
    }

    #endregion

    #region Utility Methods

    private static int CompareMedalTypes( Medal medal1, Medal medal2 ) {
        // Order follows the declared order of the MedalType enum values.
        return medal1.Type.CompareTo( medal2.Type );
    }

    private static int CompareSpecialMedals( SpecialMedal medal1, SpecialMedal medal2 ) {
        // Special medals are grouped by soldier class first, then ordered by tier within each
        // class.
        var soldierClassResult = medal1.SoldierClass.CompareTo( medal2.SoldierClass );
        return soldierClassResult == 0 ? CompareMedalsTiers( medal1, medal2 ) : soldierClassResult;
    }

    private static int CompareMedalsTiers( Medal medal1, Medal medal2 ) {
        return medal1.Identity.MedalTier.CompareTo( medal2.Identity.MedalTier );
    }

    #endregion
}
