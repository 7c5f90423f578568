/// <summary>
/// The screens ModuleManager opens. Every value a file names is here; ModuleManager's registry says
/// which class shows each one.
/// </summary>
public enum ModuleType
{
    LOGIN_PANEL,
    SHOPUI,
    GLOBALRANKUI,
    SHARE_PANEL,
    SHARESCREENSHOT_PANEL,
    RULESOFJIANGUO_PANEL,
    SIGN_PANELl,
    VEHICLE_PANEL,
    Team_Panel,
    TeamInvite_Panel,
    TEAM_ACTIVITY_PANEL,
    FRIEND_FINDPLAYER,
    FRIEND_YAOYIYAO,
    FRIEND_RADAR,
    RANKSTAR_PANEL,
    RANK_SHOW_PANEL,
    PROFILE_PANEL,
    ACCOUNT_HEADICON_SELECT_PANEL,
    ACCOUNTSETTING_PANEL,
    REWARD_PANEL,
    BATTLE_RECONNECT_PANEL,
    SURVIVAL_ENTER_PANEL,
    GAMESETTING_PANEL,
    USER_FEEDBACK_PANEL,
    HELPER,
    GAMETRACK,
    SURVEY_PANEL,
}
