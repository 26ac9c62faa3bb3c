//------------------------------------------------------------------------------
public static class AnalyticsCategory
{
    /// <summary>
    /// The strings in these classes are lower-case parts that Analytics.AssembleEventID joins with
    /// ':', dropping null or empty parts, so AssembleEventID(EventCategory.STORY, null,
    /// StoryCategory.SEED) still yields "story:seed".
    /// </summary>
    public static string DESIGN = "design";
    public static string USER = "user";
}

//------------------------------------------------------------------------------
public static class EventCategory
{
    /// <summary>
    /// Storyteller sends STORY with StoryCategory.SEED as "story:seed", with the seed as the value;
    /// Achievements builds its ids from ACHIEVEMENT.
    /// </summary>
    public static string USEABLE = "useable";
    public static string CONTROLS = "controls";
    public static string SECTION = "section";
	public static string HINT = "hint";
    public static string STORY = "story";
    public static string MICRO = "micro";
    public static string ACHIEVEMENT = "achievement";
    public static string ERROR = "error";
    /// <summary>
    /// The member name and its string differ: ids carry "config", so AssembleEventID(CONFIGURATION,
    /// ConfigurationCategory.UPDATE, UpdateCategory.CLIENT) gives "config:update:client".
    /// </summary>
    public static string CONFIGURATION = "config";
    public static string MARKETING = "marketing";
}

//------------------------------------------------------------------------------
public static class MarketingCategory
{
    /// <summary>
    /// AssembleEventID(EventCategory.MARKETING, MarketingCategory.DEMO, DemoCategory.START) gives
    /// "marketing:demo:start".
    /// </summary>
    public static string DEMO = "demo";
}

//------------------------------------------------------------------------------
public static class DemoCategory
{
    public static string START = "start";
    public static string COMPLETE = "complete";
}

//------------------------------------------------------------------------------
public static class ConfigurationCategory
{
    public static string AUDIO = "audio";
    public static string LANGUAGE = "language";
    public static string RESOLUTION = "resolution";
    public static string UPDATE = "update";
}

//------------------------------------------------------------------------------
public static class UpdateCategory
{
    public static string REQUIRED = "required";
    public static string CLIENT = "client";
    public static string WEBSITE = "website";
    public static string IGNORE = "ignore";
}

//------------------------------------------------------------------------------
public static class ControlsCategory
{
    public static string SWITCH = "switch";
    public static string ASSIGN = "assign";
    public static string INSTRUCTIONS = "instructions";
    public static string REMAP = "remap";
}

//------------------------------------------------------------------------------
public static class UseableCategory
{
    public static string DESCRIBE = "describe";
    public static string USE = "use";
    public static string DENY = "deny";
    public static string SUCCESS = "success";
    public static string FAILURE = "failure";
    public static string CANCEL = "cancel";
}

//------------------------------------------------------------------------------
public static class SectionCategory
{
    /// <summary>
    /// AssembleEventID(EventCategory.SECTION, SectionCategory.FIX) gives "section:fix"; further
    /// detail can go in the value, joined with '|' by AssembleValue.
    /// </summary>
    public static string WEAKEN = "weaken";
    public static string BREAK = "break";
    public static string FIX = "fix";
    public static string ATTEMPT = "attempt";
}

//------------------------------------------------------------------------------
public static class HintCategory
{
	/// <summary>
	/// AssembleEventID(EventCategory.HINT, HintCategory.SHOW, HintShowCategory.MAW) gives
	/// "hint:show:maw".
	/// </summary>
	public static string SHOW = "show";
	public static string HIDE = "hide";
}

//------------------------------------------------------------------------------
public static class HintShowCategory
{
	public static string MOVE = "move";
	public static string PRIMARY = "primary";
	public static string ATTACK = "attack";
	public static string DEFEND = "defend";
	public static string MAW = "maw";
}

//------------------------------------------------------------------------------
public static class StoryCategory
{
    public static string ENDING = "ending";
    public static string SEED = "seed";
    public static string REGION = "region";
    public static string COOP = "coop";
}

//------------------------------------------------------------------------------
public static class MicroCategory
{
    public static string DESCENT = "descent";
    /// <summary>
    /// This holds the same "controls" string as EventCategory.CONTROLS, so only its position in an
    /// id tells the two apart.
    /// </summary>
    public static string CONTROLS = "controls";
    public static string SNAP = "snap";
}

//------------------------------------------------------------------------------
public static class AchievementCategory
{
    /// <summary>
    /// Achievements sends "achievement:unlock" with the achievement's enum name as the value, not
    /// as a third id part.
    /// </summary>
    public static string UNLOCK = "unlock";
    /// <summary>
    /// Achievements adds the statistic's enum name as a third part, e.g.
    /// "achievement:increment:STAT_AWFUL_TEA", with the new count as the value.
    /// </summary>
    public static string INCREMENT = "increment";
}

//------------------------------------------------------------------------------
public static class PlatformCategory
{
    public static string STEAM = "steam";
    public static string STANDALONE = "standalone";
    public static string ITCH = "itch";
    public static string GOG = "gog";
}
