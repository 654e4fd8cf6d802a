/*
 * Names the twelve preference keys of the old quick tableaus: a group-name key and an id key for
 * each of six positions.
 */
namespace talvevik.jalratix.mobile.android.DataSource
{
    /// <summary>
    /// Keys of the quick tableaus older versions kept in the default shared preferences; the
    /// sign-in moves them into the user's custom data.
    /// </summary>
    public static class Prefs
    {
        /// <summary>
        /// A position's two keys go together: a group name and an id, the two parts a TableauUri is
        /// built from.
        /// </summary>
        public const string STANDARDUSERDEFAULTS_FIRSTTABLEAUGROUPNAME = "FirstTableauGroupName";
        public const string STANDARDUSERDEFAULTS_FIRSTTABLEAUID = "FirstTableauId";
        public const string STANDARDUSERDEFAULTS_SECONDTABLEAUGROUPNAME = "SecondTableauGroupName";
        public const string STANDARDUSERDEFAULTS_SECONDTABLEAUID = "SecondTableauId";
        public const string STANDARDUSERDEFAULTS_THIRDTABLEAUGROUPNAME = "ThirdTableauGroupName";
        public const string STANDARDUSERDEFAULTS_THIRDTABLEAUID = "ThirdTableauId";
        public const string STANDARDUSERDEFAULTS_FOURTHTABLEAUGROUPNAME = "FourthTableauGroupName";
        public const string STANDARDUSERDEFAULTS_FOURTHTABLEAUID = "FourthTableauId";
        public const string STANDARDUSERDEFAULTS_FIFTHTABLEAUGROUPNAME = "FifthTableauGroupName";
        public const string STANDARDUSERDEFAULTS_FIFTHTABLEAUID = "FifthTableauId";
        public const string STANDARDUSERDEFAULTS_SIXTHTABLEAUGROUPNAME = "SixthTableauGroupName";
        public const string STANDARDUSERDEFAULTS_SIXTHTABLEAUID = "SixthTableauId";
    }
}
