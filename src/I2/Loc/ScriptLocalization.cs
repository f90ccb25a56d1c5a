/*
 * Turns fixed localization term keys into display strings by handing them to the I2 Localization
 * LocalizationManager. The four Get overloads are the only route to GetTermTranslation, and each
 * shorter one fills in defaults for the options its caller leaves out. Every named property passes
 * its own hard-coded key to the one-argument Get. The class holds no fields, so nothing is cached.
 * Each property read asks the manager again, with the right-to-left flag taken from
 * LocalizationManager.IsRight2Left at that moment. Callers that need other formatting options pass
 * the key to a longer Get overload themselves.
 */
using I2.Loc;
namespace I2.Loc
{
    public static class ScriptLocalization
    {
		/// <summary>
		/// Default overload, and the one every property below calls. FixForRTL is read from
		/// LocalizationManager.IsRight2Left on each call rather than fixed, so the same term can
		/// come back with or without right-to-left fixing depending on the language active when it
		/// is read. The line length is 0 and ignoreNumbers is false, the same values the longer
		/// overloads fill in when left out.
		/// </summary>
		public static string Get(string Term) { return LocalizationManager.GetTermTranslation(Term, LocalizationManager.IsRight2Left, 0, false); }
		/// <summary>
		/// Lets the caller force right-to-left fixing on or off whatever the current language is.
		/// For example, Get("BACK", false) skips the fix even while IsRight2Left is true. The line
		/// length and ignoreNumbers stay at 0 and false, as in the one-argument form.
		/// </summary>
		public static string Get(string Term, bool FixForRTL) { return LocalizationManager.GetTermTranslation(Term, FixForRTL, 0, false); }
		/// <summary>
		/// Adds a line-length value for right-to-left fixing. Passing 0 sends exactly the arguments
		/// the two-argument overload would. The number is forwarded unchanged with no range check
		/// here, so what a negative or very large value does is decided inside GetTermTranslation.
		/// </summary>
		public static string Get(string Term, bool FixForRTL, int maxLineLengthForRTL) { return LocalizationManager.GetTermTranslation(Term, FixForRTL, maxLineLengthForRTL, false); }
		/// <summary>
		/// Full form that forwards all four values untouched. Every other overload is this call
		/// with some arguments fixed, so changing a default in a shorter overload changes the
		/// result of every property that relies on it.
		/// </summary>
		public static string Get(string Term, bool FixForRTL, int maxLineLengthForRTL, bool ignoreNumbers) { return LocalizationManager.GetTermTranslation(Term, FixForRTL, maxLineLengthForRTL, ignoreNumbers); }

		/// <summary>
		/// Each property is read-only and looks up the key written in its getter, not its own name;
		/// the name only mirrors the key with spaces turned into underscores. Here BACK reads
		/// "BACK", and BATTLE_CANNOT_PUT1 below reads "BATTLE CANNOT PUT1". Renaming a property
		/// leaves its lookup unchanged. Editing the string changes which term is requested, even
		/// though every caller still compiles.
		/// </summary>
		public static string BACK { get {return Get("BACK"); } } 
		public static string BATTLE { get {return Get("BATTLE"); } } 
		/// <summary>
		/// Numbered variants are separate terms. The digit stays attached to the last word, so this
		/// key is "BATTLE CANNOT PUT1", not "BATTLE CANNOT PUT 1". Each of the four keys is fetched
		/// on its own, and nothing in this class chooses one of them by index.
		/// </summary>
		public static string BATTLE_CANNOT_PUT1 { get {return Get("BATTLE CANNOT PUT1"); } } 
		public static string BATTLE_CANNOT_PUT2 { get {return Get("BATTLE CANNOT PUT2"); } } 
		public static string BATTLE_CANNOT_PUT3 { get {return Get("BATTLE CANNOT PUT3"); } } 
		public static string BATTLE_CANNOT_PUT4 { get {return Get("BATTLE CANNOT PUT4"); } } 
		public static string BATTLE_DECK { get {return Get("BATTLE DECK"); } } 
		public static string BATTLE_HISTORY { get {return Get("BATTLE HISTORY"); } } 
		/// <summary>
		/// The key must match the stored term character for character, including spacing and
		/// spelling. Nothing here normalises or corrects it, so a one-letter change on either side
		/// makes the lookup ask for a different term.
		/// </summary>
		public static string BATTLE_HISTROY_CHECK { get {return Get("BATTLE HISTROY CHECK"); } } 
		public static string BLOCK_COLLECTION { get {return Get("BLOCK COLLECTION"); } } 
		public static string BLOCK_TREASURE { get {return Get("BLOCK TREASURE"); } } 
		/// <summary>
		/// Start of the block-type terms, one property per shape. They are plain string lookups
		/// with no link to any shape value, so nothing in this class maps a shape to its name;
		/// picking the right property is up to the caller.
		/// </summary>
		public static string BLOCK_TYPE_AKISANKAKU { get {return Get("BLOCK TYPE AKISANKAKU"); } } 
		public static string BLOCK_TYPE_H { get {return Get("BLOCK TYPE H"); } } 
		public static string BLOCK_TYPE_HOLE { get {return Get("BLOCK TYPE HOLE"); } } 
		public static string BLOCK_TYPE_J { get {return Get("BLOCK TYPE J"); } } 
		public static string BLOCK_TYPE_KEIMA { get {return Get("BLOCK TYPE KEIMA"); } } 
		public static string BLOCK_TYPE_KOSUMI { get {return Get("BLOCK TYPE KOSUMI"); } } 
		public static string BLOCK_TYPE_L { get {return Get("BLOCK TYPE L"); } } 
		public static string BLOCK_TYPE_LARGE_L { get {return Get("BLOCK TYPE LARGE L"); } } 
		public static string BLOCK_TYPE_MOUNTAIN { get {return Get("BLOCK TYPE MOUNTAIN"); } } 
		public static string BLOCK_TYPE_PLUS { get {return Get("BLOCK TYPE PLUS"); } } 
		public static string BLOCK_TYPE_RECT { get {return Get("BLOCK TYPE RECT"); } } 
		public static string BLOCK_TYPE_REVERSE_J { get {return Get("BLOCK TYPE REVERSE J"); } } 
		public static string BLOCK_TYPE_REVERSE_L { get {return Get("BLOCK TYPE REVERSE L"); } } 
		public static string BLOCK_TYPE_REVERSE_LARGE_L { get {return Get("BLOCK TYPE REVERSE LARGE L"); } } 
		public static string BLOCK_TYPE_REVERSE_SNAKE { get {return Get("BLOCK TYPE REVERSE SNAKE"); } } 
		/// <summary>
		/// The name has no underscore between REVERSE and Z, so the key has no space there either:
		/// "BLOCK TYPE REVERSEZ". Compare "BLOCK TYPE REVERSE SNAKE" just above. This entry also
		/// comes after that one, because a space sorts before the letter Z.
		/// </summary>
		public static string BLOCK_TYPE_REVERSEZ { get {return Get("BLOCK TYPE REVERSEZ"); } } 
		public static string BLOCK_TYPE_SNAKE { get {return Get("BLOCK TYPE SNAKE"); } } 
		public static string BLOCK_TYPE_STRAIGHT { get {return Get("BLOCK TYPE STRAIGHT"); } } 
		public static string BLOCK_TYPE_T { get {return Get("BLOCK TYPE T"); } } 
		public static string BLOCK_TYPE_TAKEFU { get {return Get("BLOCK TYPE TAKEFU"); } } 
		public static string BLOCK_TYPE_TOBI { get {return Get("BLOCK TYPE TOBI"); } } 
		public static string BLOCK_TYPE_W { get {return Get("BLOCK TYPE W"); } } 
		public static string BLOCK_TYPE_Z { get {return Get("BLOCK TYPE Z"); } } 
		/// <summary>
		/// Single-word key looked up as is. TRANS4_CANCEL further down uses the different key
		/// "TRANS4 CANCEL". The two are independent lookups and may return different text.
		/// </summary>
		public static string CANCEL { get {return Get("CANCEL"); } } 
		public static string CELL { get {return Get("CELL"); } } 
		public static string CELL_COIN { get {return Get("CELL COIN"); } } 
		public static string CLOSE { get {return Get("CLOSE"); } } 
		public static string COIN { get {return Get("COIN"); } } 
		public static string COIN_PURCHASE { get {return Get("COIN PURCHASE"); } } 
		public static string COMPLETE_DAILY_MISSION { get {return Get("COMPLETE DAILY MISSION"); } } 
		public static string CONNECT_BLACK { get {return Get("CONNECT BLACK"); } } 
		public static string CONNECT_ON_CONNECTING { get {return Get("CONNECT ON CONNECTING"); } } 
		public static string CONNECT_WHITE { get {return Get("CONNECT WHITE"); } } 
		/// <summary>
		/// Entries run in order of their key strings with letter case ignored. "CONNECT WHITE"
		/// comes before "CONNECTION UP" because a space sorts before a letter. C# rejects two
		/// properties with the same name, but two different names holding the same key would
		/// compile, and the sorted order makes such a pair easier to spot.
		/// </summary>
		public static string CONNECTION_UP { get {return Get("CONNECTION UP"); } } 
		public static string DAILY_MISSION { get {return Get("DAILY MISSION"); } } 
		public static string DECK { get {return Get("DECK"); } } 
		public static string FLAG { get {return Get("FLAG"); } } 
		public static string FLAG_COIN { get {return Get("FLAG COIN"); } } 
		/// <summary>
		/// FORCE_UPDATE, FORCE_UPDATE_DESCRIPTION and FORCE_UPDATE_TITLE share a prefix but are
		/// unrelated lookups. Reading one does not fetch the others, so a screen that shows all
		/// three makes three calls to the manager.
		/// </summary>
		public static string FORCE_UPDATE { get {return Get("FORCE UPDATE"); } } 
		public static string FORCE_UPDATE_DESCRIPTION { get {return Get("FORCE UPDATE DESCRIPTION"); } } 
		public static string FORCE_UPDATE_TITLE { get {return Get("FORCE UPDATE TITLE"); } } 
		public static string FRIEND { get {return Get("FRIEND"); } } 
		public static string GAME_HANDICAP { get {return Get("GAME HANDICAP"); } } 
		public static string GET_REWARD { get {return Get("GET REWARD"); } } 
		public static string INFORMATION { get {return Get("INFORMATION"); } } 
		public static string INVITE_FRIEND { get {return Get("INVITE FRIEND"); } } 
		public static string INVITE_FRIEND_INDIVIDUALLY { get {return Get("INVITE FRIEND INDIVIDUALLY"); } } 
		/// <summary>
		/// A property read is a method call, so reading one inside a per-frame loop repeats the
		/// lookup every frame. A caller may keep the returned string instead, but it then shows the
		/// old language until it reads the property again.
		/// </summary>
		public static string ITEM_ENEMY_BLOCK_VISIBLE { get {return Get("ITEM ENEMY BLOCK VISIBLE"); } } 
		public static string ITEM_INCREASE_TIME { get {return Get("ITEM INCREASE TIME"); } } 
		public static string ITEM_NEXT_BLOCK_VISIBLE { get {return Get("ITEM NEXT BLOCK VISIBLE"); } } 
		public static string LEVEL { get {return Get("LEVEL"); } } 
		public static string LEVEL_AFTER { get {return Get("LEVEL AFTER"); } } 
		/// <summary>
		/// LEVELUP has no underscore, so its key is the single word "LEVELUP". LEVEL_AFTER, one
		/// line up, maps to "LEVEL AFTER". The two keys sort in that order because a space comes
		/// before U.
		/// </summary>
		public static string LEVELUP { get {return Get("LEVELUP"); } } 
		public static string LOGIN { get {return Get("LOGIN"); } } 
		/// <summary>
		/// LOGIN1 through LOGIN3 carry their digit inside the first word, giving keys such as
		/// "LOGIN1 MESSAGE" and "LOGIN2 START". The number is part of the key text, not an
		/// argument, so a step number cannot be passed in to choose one.
		/// </summary>
		public static string LOGIN1_MESSAGE { get {return Get("LOGIN1 MESSAGE"); } } 
		/// <summary>
		/// Key text is copied exactly from the name with underscores turned into spaces, so this
		/// property asks for "LOGIN2 FACEBOOK ATENSSION" as written. Any change to its spelling has
		/// to be made on the stored term too.
		/// </summary>
		public static string LOGIN2_FACEBOOK_ATENSSION { get {return Get("LOGIN2 FACEBOOK ATENSSION"); } } 
		public static string LOGIN2_RECOMMEND { get {return Get("LOGIN2 RECOMMEND"); } } 
		public static string LOGIN2_START { get {return Get("LOGIN2 START"); } } 
		public static string LOGIN2_START_FACEBOOK { get {return Get("LOGIN2 START FACEBOOK"); } } 
		public static string LOGIN2_START_GAME { get {return Get("LOGIN2 START GAME"); } } 
		public static string LOGIN3_INPUT_NAME { get {return Get("LOGIN3 INPUT NAME"); } } 
		public static string LOGIN3_INPUT_NAME_DESCRIPTION { get {return Get("LOGIN3 INPUT NAME DESCRIPTION"); } } 
		public static string LOGOUT { get {return Get("LOGOUT"); } } 
		public static string LOSE_FORMAL { get {return Get("LOSE FORMAL"); } } 
		public static string MISSION { get {return Get("MISSION"); } } 
		public static string MORE { get {return Get("MORE"); } } 
		public static string MOVIE { get {return Get("MOVIE"); } } 
		public static string NEW { get {return Get("NEW"); } } 
		public static string NEXT { get {return Get("NEXT"); } } 
		public static string NO_FRIENDS { get {return Get("NO FRIENDS"); } } 
		/// <summary>
		/// Unlike the other properties, this key is not its name with underscores turned into
		/// spaces. The key "NotoSansCJKjp-Medium" keeps its hyphen and mixed case, and since a
		/// hyphen cannot appear in a C# identifier, the name uses an underscore in its place. Code
		/// that rebuilt keys from property names by the underscore rule would get this one wrong.
		/// </summary>
		public static string NotoSansCJKjp_Medium { get {return Get("NotoSansCJKjp-Medium"); } } 
		public static string ON_BLACK { get {return Get("ON BLACK"); } } 
		public static string ON_STRAIGHT_VICTORY { get {return Get("ON STRAIGHT VICTORY"); } } 
		public static string ON_STRAIGHT_VICTORY_PRE { get {return Get("ON STRAIGHT VICTORY PRE"); } } 
		public static string ON_WHITE { get {return Get("ON WHITE"); } } 
		public static string OVER { get {return Get("OVER"); } } 
		public static string PLAYER_RECORD { get {return Get("PLAYER RECORD"); } } 
		public static string PURCHASE { get {return Get("PURCHASE"); } } 
		public static string PURCHASE_CANCELED { get {return Get("PURCHASE CANCELED"); } } 
		public static string PURCHASE_COMPLETE { get {return Get("PURCHASE COMPLETE"); } } 
		public static string PURCHASE_FAILED { get {return Get("PURCHASE FAILED"); } } 
		public static string PURCHASE_ON_PURCHASE { get {return Get("PURCHASE ON PURCHASE"); } } 
		public static string PUSH1 { get {return Get("PUSH1"); } } 
		public static string RETRY { get {return Get("RETRY"); } } 
		public static string RULE { get {return Get("RULE"); } } 
		/// <summary>
		/// Rule pages come as numbered description and title pairs, each its own key, for example
		/// "RULE DESCRIPTION1" and "RULE DESCRIPTION1 TITLE". No overload takes a page number, so
		/// code that steps through the pages has to name each property in turn.
		/// </summary>
		public static string RULE_DESCRIPTION1 { get {return Get("RULE DESCRIPTION1"); } } 
		public static string RULE_DESCRIPTION1_TITLE { get {return Get("RULE DESCRIPTION1 TITLE"); } } 
		public static string RULE_DESCRIPTION2 { get {return Get("RULE DESCRIPTION2"); } } 
		public static string RULE_DESCRIPTION2_TITLE { get {return Get("RULE DESCRIPTION2 TITLE"); } } 
		public static string RULE_DESCRIPTION3 { get {return Get("RULE DESCRIPTION3"); } } 
		public static string RULE_DESCRIPTION3_TITLE { get {return Get("RULE DESCRIPTION3 TITLE"); } } 
		public static string RULE_DESCRIPTION4 { get {return Get("RULE DESCRIPTION4"); } } 
		public static string RULE_DESCRIPTION4_TITLE { get {return Get("RULE DESCRIPTION4 TITLE"); } } 
		public static string RULE_DESCRIPTION5 { get {return Get("RULE DESCRIPTION5"); } } 
		/// <summary>
		/// Letter case in the name is kept in the key, so this asks for "RULE DESCRIPTION5 test"
		/// with a lowercase word. It sorts before "RULE DESCRIPTION5 TITLE" only when case is
		/// ignored, since "test" comes before "title".
		/// </summary>
		public static string RULE_DESCRIPTION5_test { get {return Get("RULE DESCRIPTION5 test"); } } 
		public static string RULE_DESCRIPTION5_TITLE { get {return Get("RULE DESCRIPTION5 TITLE"); } } 
		public static string RULE_FINISH { get {return Get("RULE FINISH"); } } 
		public static string RULE_FINISH_TITLE { get {return Get("RULE FINISH TITLE"); } } 
		public static string RULE_INITIALIZE { get {return Get("RULE INITIALIZE"); } } 
		public static string RULE_INITIALIZE_TITLE { get {return Get("RULE INITIALIZE TITLE"); } } 
		public static string SETTING { get {return Get("SETTING"); } } 
		public static string SHARE { get {return Get("SHARE"); } } 
		/// <summary>
		/// SHARE2 reads the key "SHARE2", a term separate from "SHARE" on the line above. The digit
		/// does not mean a second copy or a plural form of the first term.
		/// </summary>
		public static string SHARE2 { get {return Get("SHARE2"); } } 
		public static string SHOP { get {return Get("SHOP"); } } 
		public static string SKILL { get {return Get("SKILL"); } } 
		/// <summary>
		/// Skill terms mostly come in pairs: a name key, and the same key with " DESCRIPTION"
		/// added, for example "SKILL CLEAN" and "SKILL CLEAN DESCRIPTION". Showing a skill's name
		/// and description takes two separate property reads.
		/// </summary>
		public static string SKILL_CLEAN { get {return Get("SKILL CLEAN"); } } 
		public static string SKILL_CLEAN_DESCRIPTION { get {return Get("SKILL CLEAN DESCRIPTION"); } } 
		public static string SKILL_CLEAN_DIAGONAL2 { get {return Get("SKILL CLEAN DIAGONAL2"); } } 
		public static string SKILL_CLEAN_DIAGONAL2_DESCRIPTION { get {return Get("SKILL CLEAN DIAGONAL2 DESCRIPTION"); } } 
		public static string SKILL_CLEAN_DIAGONALS { get {return Get("SKILL CLEAN DIAGONALS"); } } 
		public static string SKILL_CLEAN_DIAGONALS_DESCRIPTION { get {return Get("SKILL CLEAN DIAGONALS DESCRIPTION"); } } 
		public static string SKILL_CLEAN_HORIZONTAL { get {return Get("SKILL CLEAN HORIZONTAL"); } } 
		public static string SKILL_CLEAN_HORIZONTAL_DESCRIPTION { get {return Get("SKILL CLEAN HORIZONTAL DESCRIPTION"); } } 
		public static string SKILL_CLEAN_KEIMA2 { get {return Get("SKILL CLEAN KEIMA2"); } } 
		public static string SKILL_CLEAN_KEIMA2_DESCRIPTION { get {return Get("SKILL CLEAN KEIMA2 DESCRIPTION"); } } 
		public static string SKILL_CLEAN_KOSUMI2 { get {return Get("SKILL CLEAN KOSUMI2"); } } 
		public static string SKILL_CLEAN_KOSUMI2_DESCRIPTION { get {return Get("SKILL CLEAN KOSUMI2 DESCRIPTION"); } } 
		public static string SKILL_CLEAN_STRAIGHT2 { get {return Get("SKILL CLEAN STRAIGHT2"); } } 
		public static string SKILL_CLEAN_STRAIGHT2_DESCRIPTION { get {return Get("SKILL CLEAN STRAIGHT2 DESCRIPTION"); } } 
		public static string SKILL_CLEAN_TOBI2 { get {return Get("SKILL CLEAN TOBI2"); } } 
		public static string SKILL_CLEAN_TOBI2_DESCRIPTION { get {return Get("SKILL CLEAN TOBI2 DESCRIPTION"); } } 
		/// <summary>
		/// This key lands among the skill terms only because of sorting. "SKILL COLLECTION" comes
		/// after every "SKILL CLEAN" key because O sorts after L, and before "SKILL FIREBALL"
		/// because C sorts before F.
		/// </summary>
		public static string SKILL_COLLECTION { get {return Get("SKILL COLLECTION"); } } 
		public static string SKILL_FIREBALL { get {return Get("SKILL FIREBALL"); } } 
		public static string SKILL_FIREBALL_DESCRIPTION { get {return Get("SKILL FIREBALL DESCRIPTION"); } } 
		public static string SKILL_FIREBALL_DIAGONAL1 { get {return Get("SKILL FIREBALL DIAGONAL1"); } } 
		public static string SKILL_FIREBALL_DIAGONAL1_DESCRIPTION { get {return Get("SKILL FIREBALL DIAGONAL1 DESCRIPTION"); } } 
		public static string SKILL_FIREBALL_KEIMA1 { get {return Get("SKILL FIREBALL KEIMA1"); } } 
		public static string SKILL_FIREBALL_KEIMA1_DESCRIPTION { get {return Get("SKILL FIREBALL KEIMA1 DESCRIPTION"); } } 
		public static string SKILL_FIREBALL_KOSUMI1 { get {return Get("SKILL FIREBALL KOSUMI1"); } } 
		public static string SKILL_FIREBALL_KOSUMI1_DESCRIPTION { get {return Get("SKILL FIREBALL KOSUMI1 DESCRIPTION"); } } 
		public static string SKILL_FIREBALL_STRAIGHT1 { get {return Get("SKILL FIREBALL STRAIGHT1"); } } 
		public static string SKILL_FIREBALL_STRAIGHT1_DESCRIPTION { get {return Get("SKILL FIREBALL STRAIGHT1 DESCRIPTION"); } } 
		public static string SKILL_FIREBALL_TOBI1 { get {return Get("SKILL FIREBALL TOBI1"); } } 
		public static string SKILL_FIREBALL_TOBI1_DESCRIPTION { get {return Get("SKILL FIREBALL TOBI1 DESCRIPTION"); } } 
		public static string SKILL_FIREBALL_VERTICAL { get {return Get("SKILL FIREBALL VERTICAL"); } } 
		public static string SKILL_FIREBALL_VERTICAL_DESCRIPTION { get {return Get("SKILL FIREBALL VERTICAL DESCRIPTION"); } } 
		/// <summary>
		/// VERTICALHORIZONTAL is one word in the name, so the key has no space inside it: "SKILL
		/// FIREBALL VERTICALHORIZONTAL". A space is added only where the name has an underscore.
		/// </summary>
		public static string SKILL_FIREBALL_VERTICALHORIZONTAL { get {return Get("SKILL FIREBALL VERTICALHORIZONTAL"); } } 
		public static string SKILL_FIREBALL_VERTICALHORIZONTAL_DESCRIPTION { get {return Get("SKILL FIREBALL VERTICALHORIZONTAL DESCRIPTION"); } } 
		public static string SKILL_FLAG { get {return Get("SKILL FLAG"); } } 
		public static string SKILL_FLAG_DESCRIPTION { get {return Get("SKILL FLAG DESCRIPTION"); } } 
		public static string SKILL_FLAG_KEIMA2 { get {return Get("SKILL FLAG KEIMA2"); } } 
		public static string SKILL_FLAG_KEIMA2_DESCRIPTION { get {return Get("SKILL FLAG KEIMA2 DESCRIPTION"); } } 
		public static string SKILL_FLAG_KOSUMI2 { get {return Get("SKILL FLAG KOSUMI2"); } } 
		public static string SKILL_FLAG_KOSUMI2_DESCRIPTION { get {return Get("SKILL FLAG KOSUMI2 DESCRIPTION"); } } 
		public static string SKILL_FLAG_STRAIGHT2 { get {return Get("SKILL FLAG STRAIGHT2"); } } 
		public static string SKILL_FLAG_STRAIGHT2_DESCRIPTION { get {return Get("SKILL FLAG STRAIGHT2 DESCRIPTION"); } } 
		public static string SKILL_FLAG_TOBI2 { get {return Get("SKILL FLAG TOBI2"); } } 
		public static string SKILL_FLAG_TOBI2_DESCRIPTION { get {return Get("SKILL FLAG TOBI2 DESCRIPTION"); } } 
		/// <summary>
		/// Plain label lookup, "SKILL LEVEL". Any level number shown next to it is not supplied by
		/// this class, because the Get overloads take no values to insert into the text.
		/// </summary>
		public static string SKILL_LEVEL { get {return Get("SKILL LEVEL"); } } 
		public static string SKILL_PAINT { get {return Get("SKILL PAINT"); } } 
		public static string SKILL_PAINT_DESCRIPTION { get {return Get("SKILL PAINT DESCRIPTION"); } } 
		public static string SKILL_PAINT_KEIMA1 { get {return Get("SKILL PAINT KEIMA1"); } } 
		public static string SKILL_PAINT_KEIMA1_DESCRIPTION { get {return Get("SKILL PAINT KEIMA1 DESCRIPTION"); } } 
		public static string SKILL_PAINT_KOSUMI1 { get {return Get("SKILL PAINT KOSUMI1"); } } 
		public static string SKILL_PAINT_KOSUMI1_DESCRIPTION { get {return Get("SKILL PAINT KOSUMI1 DESCRIPTION"); } } 
		public static string SKILL_PAINT_STRAIGHT1 { get {return Get("SKILL PAINT STRAIGHT1"); } } 
		public static string SKILL_PAINT_STRAIGHT1_DESCRIPTION { get {return Get("SKILL PAINT STRAIGHT1 DESCRIPTION"); } } 
		public static string SKILL_PAINT_TOBI1 { get {return Get("SKILL PAINT TOBI1"); } } 
		public static string SKILL_PAINT_TOBI1_DESCRIPTION { get {return Get("SKILL PAINT TOBI1 DESCRIPTION"); } } 
		public static string SKILL_TREASURE { get {return Get("SKILL TREASURE"); } } 
		/// <summary>
		/// The property is static, so it can be read before any scene object exists. Whether the
		/// text comes back translated at that point depends on the state of LocalizationManager,
		/// not on this class.
		/// </summary>
		public static string SOCIAL_PLAY_INDIVIDUALLY { get {return Get("SOCIAL PLAY INDIVIDUALLY"); } } 
		public static string SOCIAL_RECOMMEND { get {return Get("SOCIAL RECOMMEND"); } } 
		public static string START { get {return Get("START"); } } 
		public static string STRAIGHT_VICTORY { get {return Get("STRAIGHT VICTORY"); } } 
		public static string STRAIGHT_VICTORY_PRE { get {return Get("STRAIGHT VICTORY PRE"); } } 
		public static string TIMEUP { get {return Get("TIMEUP"); } } 
		public static string TOTAL { get {return Get("TOTAL"); } } 
		public static string TOTAL_COIN { get {return Get("TOTAL COIN"); } } 
		/// <summary>
		/// From here, many keys carry a numbered prefix from "TRANS2" up to "TRANS7". The prefix is
		/// plain key text, so TRANS2_BACK ("TRANS2 BACK") and BACK ("BACK") are unrelated lookups
		/// that can return different strings.
		/// </summary>
		public static string TRANS2_BACK { get {return Get("TRANS2 BACK"); } } 
		public static string TRANS2_COIN_PRESENT_DESCRITPION { get {return Get("TRANS2 COIN PRESENT DESCRITPION"); } } 
		public static string TRANS2_COIN_PRESENT_TITLE { get {return Get("TRANS2 COIN PRESENT TITLE"); } } 
		public static string TRANS2_COLLECTION { get {return Get("TRANS2 COLLECTION"); } } 
		public static string TRANS2_CONFIRM_TREASURE_BLOCK_DESCRIPTION { get {return Get("TRANS2 CONFIRM TREASURE BLOCK DESCRIPTION"); } } 
		public static string TRANS2_CONFIRM_TREASURE_SKILL_DESCRIPTION { get {return Get("TRANS2 CONFIRM TREASURE SKILL DESCRIPTION"); } } 
		public static string TRANS2_CONFIRM_TREASURE_TITLE { get {return Get("TRANS2 CONFIRM TREASURE TITLE"); } } 
		public static string TRANS2_FIRST_PLAYER_BONUS { get {return Get("TRANS2 FIRST PLAYER BONUS"); } } 
		public static string TRANS2_GAME_RETIRE { get {return Get("TRANS2 GAME RETIRE"); } } 
		public static string TRANS2_INVITE_GET_COIN { get {return Get("TRANS2 INVITE GET COIN"); } } 
		/// <summary>
		/// Like every property here, this returns only the translated text for "TRANS2 LOCAL NOTIFY
		/// DAILY MISSION". Scheduling or showing anything with it is left to the caller.
		/// </summary>
		public static string TRANS2_LOCAL_NOTIFY_DAILY_MISSION { get {return Get("TRANS2 LOCAL NOTIFY DAILY MISSION"); } } 
		public static string TRANS2_MISSION_WIN_FRIEND { get {return Get("TRANS2 MISSION WIN FRIEND"); } } 
		public static string TRANS2_MISSION_WIN_FRIEND_PRE { get {return Get("TRANS2 MISSION WIN FRIEND PRE"); } } 
		public static string TRANS2_MOVIEAD_PLAY { get {return Get("TRANS2 MOVIEAD PLAY"); } } 
		public static string TRANS2_MOVIEAD_TITLE { get {return Get("TRANS2 MOVIEAD TITLE"); } } 
		public static string TRANS2_RESULT_INVITE_BONUS { get {return Get("TRANS2 RESULT INVITE BONUS"); } } 
		public static string TRANS2_RESULT_MOVIE_BONUS { get {return Get("TRANS2 RESULT MOVIE BONUS"); } } 
		public static string TRANS2_RESULT_SHARE_BONUS { get {return Get("TRANS2 RESULT SHARE BONUS"); } } 
		public static string TRANS2_REVIEW_DESCRIPTION { get {return Get("TRANS2 REVIEW DESCRIPTION"); } } 
		public static string TRANS2_REVIEW_NEVER_SHOW { get {return Get("TRANS2 REVIEW NEVER SHOW"); } } 
		public static string TRANS2_REVIEW_NOT_REVIEW { get {return Get("TRANS2 REVIEW NOT REVIEW"); } } 
		public static string TRANS2_REVIEW_REVIEW { get {return Get("TRANS2 REVIEW REVIEW"); } } 
		public static string TRANS2_REVIEW_TITLE { get {return Get("TRANS2 REVIEW TITLE"); } } 
		public static string TRANS2_SHARE_GET_COIN { get {return Get("TRANS2 SHARE GET COIN"); } } 
		public static string TRANS2_START { get {return Get("TRANS2 START"); } } 
		/// <summary>
		/// Tutorial terms are fetched one key at a time. The order of the tutorial steps is not
		/// stored here; these properties sit in key order, and the caller decides the order in
		/// which they are shown.
		/// </summary>
		public static string TRANS2_TUTORIAL_BATTLE_CONTINUE_BLOCK { get {return Get("TRANS2 TUTORIAL BATTLE CONTINUE BLOCK"); } } 
		public static string TRANS2_TUTORIAL_BATTLE_LEFT_BLOCK_NUMBER { get {return Get("TRANS2 TUTORIAL BATTLE LEFT BLOCK NUMBER"); } } 
		public static string TRANS2_TUTORIAL_BATTLE_ROTATE { get {return Get("TRANS2 TUTORIAL BATTLE ROTATE"); } } 
		public static string TRANS2_TUTORIAL_DECK { get {return Get("TRANS2 TUTORIAL DECK"); } } 
		public static string TRANS2_TUTORIAL_SHOP { get {return Get("TRANS2 TUTORIAL SHOP"); } } 
		public static string TRANS3_ALREADY_UNLOCKING { get {return Get("TRANS3 ALREADY UNLOCKING"); } } 
		public static string TRANS3_BATTLE_TUTORIAL_LEFT_BLOCK { get {return Get("TRANS3 BATTLE TUTORIAL LEFT BLOCK"); } } 
		public static string TRANS3_BIG_TREASURE { get {return Get("TRANS3 BIG TREASURE"); } } 
		public static string TRANS3_BLOCK_SKILL { get {return Get("TRANS3 BLOCK SKILL"); } } 
		public static string TRANS3_BLONZE_TREASURE { get {return Get("TRANS3 BLONZE TREASURE"); } } 
		public static string TRANS3_COLLECTION_DECK { get {return Get("TRANS3 COLLECTION DECK"); } } 
		public static string TRANS3_CRYSTAL_TREASURE { get {return Get("TRANS3 CRYSTAL TREASURE"); } } 
		public static string TRANS3_FLAG_TREASURE { get {return Get("TRANS3 FLAG TREASURE"); } } 
		public static string TRANS3_FRIEND_BATTLE_ATTENSION { get {return Get("TRANS3 FRIEND BATTLE ATTENSION"); } } 
		public static string TRANS3_GOLD_TREASURE { get {return Get("TRANS3 GOLD TREASURE"); } } 
		/// <summary>
		/// Time units come back as separate terms: "TRANS3 HOUR" here, with "TRANS3 MINUTE" and
		/// "TRANS3 SECOND" below. Combining them with numbers into a time left is up to the caller.
		/// </summary>
		public static string TRANS3_HOUR { get {return Get("TRANS3 HOUR"); } } 
		public static string TRANS3_LACK_COIN { get {return Get("TRANS3 LACK COIN"); } } 
		public static string TRANS3_LEFT_TIME { get {return Get("TRANS3 LEFT TIME"); } } 
		public static string TRANS3_LOCAL_NOTIFY_BLONZE { get {return Get("TRANS3 LOCAL NOTIFY BLONZE"); } } 
		public static string TRANS3_LOCAL_NOTIFY_FLAG { get {return Get("TRANS3 LOCAL NOTIFY FLAG"); } } 
		public static string TRANS3_LOCAL_NOTIFY_GOLD { get {return Get("TRANS3 LOCAL NOTIFY GOLD"); } } 
		public static string TRANS3_LOCAL_NOTIFY_SCORE { get {return Get("TRANS3 LOCAL NOTIFY SCORE"); } } 
		public static string TRANS3_LOCAL_NOTIFY_SILVER { get {return Get("TRANS3 LOCAL NOTIFY SILVER"); } } 
		public static string TRANS3_MINUTE { get {return Get("TRANS3 MINUTE"); } } 
		public static string TRANS3_NEXT_TREASURE { get {return Get("TRANS3 NEXT TREASURE"); } } 
		public static string TRANS3_OPEN { get {return Get("TRANS3 OPEN"); } } 
		public static string TRANS3_OPEN_SOON { get {return Get("TRANS3 OPEN SOON"); } } 
		public static string TRANS3_PURCHASE_BIG_TREASURE { get {return Get("TRANS3 PURCHASE BIG TREASURE"); } } 
		public static string TRANS3_PURCHASE_BLONZE_TREASURE { get {return Get("TRANS3 PURCHASE BLONZE TREASURE"); } } 
		public static string TRANS3_PURCHASE_CRYSTAL_TREASURE { get {return Get("TRANS3 PURCHASE CRYSTAL TREASURE"); } } 
		public static string TRANS3_PURCHASE_GOLD_TREASURE { get {return Get("TRANS3 PURCHASE GOLD TREASURE"); } } 
		public static string TRANS3_PURCHASE_SILVER_TREASURE { get {return Get("TRANS3 PURCHASE SILVER TREASURE"); } } 
		/// <summary>
		/// This key, "TRANS3 PURCHASE TREASURE", sorts after every "TRANS3 PURCHASE" key that names
		/// a treasure kind, because T comes after B, C, G and S. Nothing links the generic term to
		/// the specific ones.
		/// </summary>
		public static string TRANS3_PURCHASE_TREASURE { get {return Get("TRANS3 PURCHASE TREASURE"); } } 
		public static string TRANS3_RELEASE_TREASURE { get {return Get("TRANS3 RELEASE TREASURE"); } } 
		public static string TRANS3_SCORE_TREASURE { get {return Get("TRANS3 SCORE TREASURE"); } } 
		public static string TRANS3_SECOND { get {return Get("TRANS3 SECOND"); } } 
		public static string TRANS3_SILVER_TREASURE { get {return Get("TRANS3 SILVER TREASURE"); } } 
		public static string TRANS3_START_UNLOCK { get {return Get("TRANS3 START UNLOCK"); } } 
		public static string TRANS3_TAP_UNLOCK { get {return Get("TRANS3 TAP UNLOCK"); } } 
		public static string TRANS3_TREASURE_BOX { get {return Get("TRANS3 TREASURE BOX"); } } 
		public static string TRANS3_TREASURE_SLOT { get {return Get("TRANS3 TREASURE SLOT"); } } 
		public static string TRANS3_TUTORIAL_TREASURE1 { get {return Get("TRANS3 TUTORIAL TREASURE1"); } } 
		public static string TRANS3_TUTORIAL_TREASURE2 { get {return Get("TRANS3 TUTORIAL TREASURE2"); } } 
		public static string TRANS3_TUTORIAL_TREASURE3 { get {return Get("TRANS3 TUTORIAL TREASURE3"); } } 
		public static string TRANS3_TUTORIAL_TREASURE4 { get {return Get("TRANS3 TUTORIAL TREASURE4"); } } 
		public static string TRANS3_UNLOCK { get {return Get("TRANS3 UNLOCK"); } } 
		public static string TRANS3_UNLOCKING { get {return Get("TRANS3 UNLOCKING"); } } 
		/// <summary>
		/// Same word as CANCEL near the top, but the key is "TRANS4 CANCEL". Changing the text of
		/// one term does not affect the other.
		/// </summary>
		public static string TRANS4_CANCEL { get {return Get("TRANS4 CANCEL"); } } 
		public static string TRANS4_CARD_EXCHANGE { get {return Get("TRANS4 CARD EXCHANGE"); } } 
		public static string TRANS4_CARD_EXCHANGE_PRE { get {return Get("TRANS4 CARD EXCHANGE PRE"); } } 
		public static string TRANS4_FLAG_TREASURE_BOX { get {return Get("TRANS4 FLAG TREASURE BOX"); } } 
		public static string TRANS4_FRIEND_MESSAGE { get {return Get("TRANS4 FRIEND MESSAGE"); } } 
		/// <summary>
		/// Get takes no values to insert. If a coin count belongs in this text, the caller must
		/// build it from the returned string.
		/// </summary>
		public static string TRANS4_GET_COIN_NUMBER { get {return Get("TRANS4 GET COIN NUMBER"); } } 
		public static string TRANS4_LEFT_BLOCK { get {return Get("TRANS4 LEFT BLOCK"); } } 
		public static string TRANS4_MAX { get {return Get("TRANS4 MAX"); } } 
		public static string TRANS4_MIN { get {return Get("TRANS4 MIN"); } } 
		public static string TRANS4_MORE_THAN { get {return Get("TRANS4 MORE THAN"); } } 
		public static string TRANS4_NOTIFY_BIG_TREASURE { get {return Get("TRANS4 NOTIFY BIG TREASURE"); } } 
		public static string TRANS4_NOTIFY_CRYSTAL_TREASURE { get {return Get("TRANS4 NOTIFY CRYSTAL TREASURE"); } } 
		public static string TRANS4_PURCHASE_BLOCK { get {return Get("TRANS4 PURCHASE BLOCK"); } } 
		public static string TRANS4_PURCHASE_SKILL { get {return Get("TRANS4 PURCHASE SKILL"); } } 
		public static string TRANS4_SCORE_TREASURE_BOX { get {return Get("TRANS4 SCORE TREASURE BOX"); } } 
		public static string TRANS4_TAP_UNOCK { get {return Get("TRANS4 TAP UNOCK"); } } 
		public static string TRANS4_TOROPHY_NUMBER { get {return Get("TRANS4 TOROPHY NUMBER"); } } 
		/// <summary>
		/// Keys under "TRANS5" follow the same mapping. This one returns whatever text is stored
		/// for "TRANS5 CONTACT MAIL" in the current language.
		/// </summary>
		public static string TRANS5_CONTACT_MAIL { get {return Get("TRANS5 CONTACT MAIL"); } } 
		public static string TRANS5_EXIT_APP { get {return Get("TRANS5 EXIT APP"); } } 
		public static string TRANS5_FIREBASE_ERROR { get {return Get("TRANS5 FIREBASE ERROR"); } } 
		/// <summary>
		/// The three sale tiers each have a main key and a " SUB" key, for example "TRANS6 BEGINNER
		/// SALE" and "TRANS6 BEGINNER SALE SUB". That makes six lookups for the three tiers.
		/// </summary>
		public static string TRANS6_BEGINNER_SALE { get {return Get("TRANS6 BEGINNER SALE"); } } 
		public static string TRANS6_BEGINNER_SALE_SUB { get {return Get("TRANS6 BEGINNER SALE SUB"); } } 
		public static string TRANS6_EXPERT_SALE { get {return Get("TRANS6 EXPERT SALE"); } } 
		public static string TRANS6_EXPERT_SALE_SUB { get {return Get("TRANS6 EXPERT SALE SUB"); } } 
		public static string TRANS6_INTERMEDIATE_SALE { get {return Get("TRANS6 INTERMEDIATE SALE"); } } 
		public static string TRANS6_INTERMEDIATE_SALE_SUB { get {return Get("TRANS6 INTERMEDIATE SALE SUB"); } } 
		public static string TRANS6_SALE_CONDITION { get {return Get("TRANS6 SALE CONDITION"); } } 
		public static string TRANS6_SALE_CONDITION2 { get {return Get("TRANS6 SALE CONDITION2"); } } 
		/// <summary>
		/// A C# identifier may hold digits after its first character, so "30M" sits inside the name
		/// unchanged and the key is "TRANS7 30M SKIP". It sorts first among the TRANS7 keys because
		/// digits come before letters.
		/// </summary>
		public static string TRANS7_30M_SKIP { get {return Get("TRANS7 30M SKIP"); } } 
		public static string TRANS7_ADD_FRIENDS { get {return Get("TRANS7 ADD FRIENDS"); } } 
		public static string TRANS7_ADDED_FRIEND { get {return Get("TRANS7 ADDED FRIEND"); } } 
		public static string TRANS7_COPY_CLIPBOARD { get {return Get("TRANS7 COPY CLIPBOARD"); } } 
		public static string TRANS7_EFFECT { get {return Get("TRANS7 EFFECT"); } } 
		public static string TRANS7_INCORRECT_USERCODE { get {return Get("TRANS7 INCORRECT USERCODE"); } } 
		public static string TRANS7_INPUT_FRIEND_USER_CODE { get {return Get("TRANS7 INPUT FRIEND USER CODE"); } } 
		public static string TRANS7_INVITE_FRIEND { get {return Get("TRANS7 INVITE FRIEND"); } } 
		public static string TRANS7_INVITE_FRIEND_AFTER { get {return Get("TRANS7 INVITE FRIEND AFTER"); } } 
		public static string TRANS7_INVITE_FRIEND_PRE { get {return Get("TRANS7 INVITE FRIEND PRE"); } } 
		public static string TRANS7_SOUND { get {return Get("TRANS7 SOUND"); } } 
		/// <summary>
		/// Returns only the label text for "TRANS7 USER CODE". The code value itself is not
		/// produced or checked by this class.
		/// </summary>
		public static string TRANS7_USER_CODE { get {return Get("TRANS7 USER CODE"); } } 
		public static string TREASURE_BLOCK_DESCRIPTION { get {return Get("TREASURE BLOCK DESCRIPTION"); } } 
		public static string TREASURE_SKILL_DESCRIPTION { get {return Get("TREASURE SKILL DESCRIPTION"); } } 
		public static string TREASURE_TITLE { get {return Get("TREASURE TITLE"); } } 
		/// <summary>
		/// Tutorial state terms are numbered inside the last word, for example "TUTORIAL BATTLE
		/// CANNOTPUTSTATE1". "CANNOTPUTSTATE" sorts before "CANPUTSTATE" because N comes before P
		/// at the fourth letter.
		/// </summary>
		public static string TUTORIAL_BATTLE_CANNOTPUTSTATE1 { get {return Get("TUTORIAL BATTLE CANNOTPUTSTATE1"); } } 
		public static string TUTORIAL_BATTLE_CANNOTPUTSTATE2 { get {return Get("TUTORIAL BATTLE CANNOTPUTSTATE2"); } } 
		public static string TUTORIAL_BATTLE_CANNOTPUTSTATE3 { get {return Get("TUTORIAL BATTLE CANNOTPUTSTATE3"); } } 
		public static string TUTORIAL_BATTLE_CANPUTSTATE1 { get {return Get("TUTORIAL BATTLE CANPUTSTATE1"); } } 
		public static string TUTORIAL_BATTLE_CANPUTSTATE2 { get {return Get("TUTORIAL BATTLE CANPUTSTATE2"); } } 
		public static string TUTORIAL_BATTLE_CANPUTSTATE3 { get {return Get("TUTORIAL BATTLE CANPUTSTATE3"); } } 
		public static string TUTORIAL_BATTLE_FINISH { get {return Get("TUTORIAL BATTLE FINISH"); } } 
		public static string TUTORIAL_BATTLE_FINISH2 { get {return Get("TUTORIAL BATTLE FINISH2"); } } 
		public static string TUTORIAL_BATTLE_INITIAL { get {return Get("TUTORIAL BATTLE INITIAL"); } } 
		/// <summary>
		/// Four numbered "SURROUNDSTATE" terms, each a separate key. A caller moving through these
		/// states reads each property by name, because no overload here accepts the number.
		/// </summary>
		public static string TUTORIAL_BATTLE_SURROUNDSTATE1 { get {return Get("TUTORIAL BATTLE SURROUNDSTATE1"); } } 
		public static string TUTORIAL_BATTLE_SURROUNDSTATE2 { get {return Get("TUTORIAL BATTLE SURROUNDSTATE2"); } } 
		public static string TUTORIAL_BATTLE_SURROUNDSTATE3 { get {return Get("TUTORIAL BATTLE SURROUNDSTATE3"); } } 
		public static string TUTORIAL_BATTLE_SURROUNDSTATE4 { get {return Get("TUTORIAL BATTLE SURROUNDSTATE4"); } } 
		public static string TUTORIAL_BATTLE_TAB_FOR_SHOP { get {return Get("TUTORIAL BATTLE TAB FOR SHOP"); } } 
		public static string TUTORIAL_BLOCK_DECK { get {return Get("TUTORIAL BLOCK DECK"); } } 
		public static string TUTORIAL_BLOCK_TREASURE { get {return Get("TUTORIAL BLOCK TREASURE"); } } 
		public static string TUTORIAL_FINISH { get {return Get("TUTORIAL FINISH"); } } 
		public static string TUTORIAL_INITIALIZE { get {return Get("TUTORIAL INITIALIZE"); } } 
		public static string TUTORIAL_SKILL_DECK { get {return Get("TUTORIAL SKILL DECK"); } } 
		public static string TUTORIAL_SKILL_TREASURE { get {return Get("TUTORIAL SKILL TREASURE"); } } 
		public static string TUTORIAL_TIME { get {return Get("TUTORIAL TIME"); } } 
		/// <summary>
		/// Ordinary term key lookup. The right-to-left handling comes from the one-argument Get, as
		/// for every property in this class.
		/// </summary>
		public static string USE_BUTTON { get {return Get("USE BUTTON"); } } 
		public static string VICTORY_COIN { get {return Get("VICTORY COIN"); } } 
		public static string WIN { get {return Get("WIN"); } } 
		public static string WIN_FORMAL { get {return Get("WIN FORMAL"); } } 
		public static string WIN_FRIEND { get {return Get("WIN FRIEND"); } } 
		public static string WIN_FRIEND_PRE { get {return Get("WIN FRIEND PRE"); } } 
		/// <summary>
		/// Last entry in key order, since "WORLD" sorts after every "WIN" key. A new property
		/// belongs at its sorted place, which keeps the list easy to search.
		/// </summary>
		public static string WORLD { get {return Get("WORLD"); } } 
    }
}
