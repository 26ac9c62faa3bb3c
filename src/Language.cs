using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Translate localized text to a specific language.
/// </summary>
public class Language : DeepSingleton<Language> {
    public static char Delimiter = '|';

    [SerializeField]
    private TextAsset m_LocalizationCSV = null;

    [SerializeField]
    private TextAsset m_InputCSV = null;

    [SerializeField]
    private TextAsset m_SubstitutionCSV = null;

    public System.Action OnLanguageChanged = null;

    public SpeechProperties m_OnlyUseByOther = null;
    public SpeechProperties m_NeedHelpToUse = null;
    public SpeechProperties m_InUseBy = null;
    public SpeechProperties m_HandsFull = null;
    public SpeechProperties m_Undefined = null;

    private Dictionary<string, string> m_Localization = new Dictionary<string, string>();
    private Dictionary<string, string> m_Input = new Dictionary<string, string>();
    private Dictionary<string, string> m_Substitution = new Dictionary<string, string>();

    [SerializeField]
    private List<FontReplacement> m_FontReplacements = new List<FontReplacement>();

    [SerializeField]
    private List<LineWrappingDetails> m_LineWrapping = new List<LineWrappingDetails>();

    [SerializeField]
    private List<Material> m_MicroMaterials = new List<Material>();

    [SerializeField]
    private string m_LanguageCode = "en";
    public string LanguageCode { get { return m_LanguageCode; } }
    private List<string> m_SupportedLanguages = new List<string>();

    protected override void Awake() {
        base.Awake();

        LoadSupportedLanguages();
        string language = DetectLanguage();
        SetLanguage(language);
    }

    /// <summary>
    /// Read the head-line of our localization table to see which languages are available in it.
    /// </summary>
    private void LoadSupportedLanguages() {
        // The header row is read with comments kept, while LoadDictionaryFromCSV strips them, so
        // the first line here must be the column header and never a comment.
        List<string> lines = Helpers.GetLines(m_LocalizationCSV.text, false);
        List<string> languageCodes = lines.First().Split(Delimiter).ToList();

        // Drops the leading ID column so that index 0 of m_SupportedLanguages lines up with column
        // 1 of every table row; LoadDictionaryFromCSV relies on that offset.
        languageCodes.RemoveAt(0);
        m_SupportedLanguages = languageCodes;
    }

    /// <summary>
    /// Sets the current language. This is only necessary when the user changes their language in the menu. Otherwise,
    /// the app will auto detect the language when the app starts up.
    /// </summary>
    /// <param name="languageCode">Language code.</param>
    private void SetLanguage(string languageCode) {
        // An unsupported code leaves the previous language and all three dictionaries untouched,
        // and OnLanguageChanged is not raised.
        if (!m_SupportedLanguages.Contains(languageCode)) {
            Debug.LogError("Language code '" + languageCode + "' is not supported.");
            return;
        }

        // The code must be set before loading, because LoadDictionaryFromCSV picks its column from
        // m_LanguageCode.
        m_LanguageCode = languageCode;

        // All three tables are indexed by the localization table's header, so the input and
        // substitution CSVs must list their language columns in the same order.
        LoadDictionaryFromCSV(ref m_Localization, m_LocalizationCSV);
        LoadDictionaryFromCSV(ref m_Input, m_InputCSV);
        LoadDictionaryFromCSV(ref m_Substitution, m_SubstitutionCSV);

        if (OnLanguageChanged != null) {
            OnLanguageChanged();
        }
    }

    /// <summary>
    /// Loads the dictionary from the appropriate CSV file.
    /// </summary>
    /// <param name="dictionary">Dictionary to replace.</param>
    private void LoadDictionaryFromCSV(ref Dictionary<string, string> dictionary, TextAsset csv) {
        dictionary.Clear();

        // Get each line the CSV
        List<string> lines = Helpers.GetLines(csv.text, true); // Strip comments

        // First line is the head-line and is ignored. It is checked in LoadSupportedLanguages.
        lines.RemoveAt(0);

        // m_SupportedLanguages was discovered from the first line of the localization table, and it can be used to select the right section.
        int languageIndex = m_SupportedLanguages.IndexOf(m_LanguageCode);
        foreach (string line in lines) {
            // Split each line by the delimiter.
            List<string> section = line.Split(Delimiter).ToList();

            // The first entry is the ID used to load the localized string.
            string id = section.ElementAt(0);

            // The language is then indexed, offset by one because of the first entry above.
            string localized = section.ElementAt(languageIndex + 1);

            // A row with fewer columns than the chosen language needs throws here; a repeated ID
            // keeps the value from its last row.
            dictionary[id] = localized;
        }
    }

    ///	<summary>
    /// Automatically detect the correct language to use in the game:
    ///   1.	Check the command line arguments to see if a language was specified. This is useful for QA testing languages
    ///   	or headless building.
    ///   2.	Check to see if the user selected a language in the menus.
    ///   3.	Check to see if the user has a language selected with Steamworks.
    ///   4.	Check the system language to see if the user's OS is set to a familiar language.
    ///   5.	Default to English.
    /// </summary>
    /// <returns>ISO 639-1 language code.</returns>
    private string DetectLanguage() {
        // 1. Get the language from the command line, -language en.
        List<string> arguments = Environment.GetCommandLineArgs().ToList();
        // Expects the flag and its value as separate arguments, e.g. "-language fr"; a trailing
        // flag with no value, or an unsupported code, falls through to the next step.
        var flagIndex = arguments.IndexOf(Helpers.FlagLanguage);
        if (flagIndex != -1 && arguments.Count > flagIndex + 1) {
            string code = arguments[flagIndex + 1];
            if (m_SupportedLanguages.Contains(code)) {
                Debug.Log("Selected language " + code + " from command line argument.");
                return code;
            }
        }

        // 2. Check configuration to see if the user has selected a different language.
        var savedLanguageCode = Configuration.Instance.LanguageCode;
        // An empty saved code, as written by ResetLanguage, fails this check and lets detection
        // continue.
        if (m_SupportedLanguages.Contains(savedLanguageCode)) {
            Debug.Log("Selected language " + savedLanguageCode + " from saved settings.");
            return savedLanguageCode;
        }

        // 3. Check Steam for which language the user has selected. This is important
        // because steam users will buy the game in their chosen language but often
        // keep their real environment in English.
        SteamManager.Instance.Resolve();
        if (SteamManager.Initialized) {
            // Maps Steam's language names to the codes used in the table header. Results come
            // straight from this table and are not checked against m_SupportedLanguages, so
            // SetLanguage will reject a mapped code missing from the CSV.
            var table = new Dictionary<string, string>() {
                { "brazilian", "br-pt" },
                { "english", "en" },
                { "french", "fr" },
                { "german", "de" },
                { "japanese", "ja" },
                { "koreana", "ko" },
                { "russian", "ru" },
                { "spanish", "es" },
                { "schinese", "zh" }
            };

            string steamLanguage = Steamworks.SteamApps.GetCurrentGameLanguage();
            string result = string.Empty;
            if (table.TryGetValue(steamLanguage, out result)) {
                Debug.Log("Selected language " + result + " from steam current game language.");
                return result;
            }
        }
        else {
            Debug.LogWarning("Attempting to get game language, but Steam is not initialized.", gameObject);
        }

        // 4. Determine language from system.
        var systemCulture = System.Globalization.CultureInfo.CurrentUICulture;
        // Only two-letter codes can match here, so a header entry such as "br-pt" is reachable
        // only through the other steps.
        var systemCode = systemCulture.TwoLetterISOLanguageName;
        if (m_SupportedLanguages.Contains(systemCode)) {
            Debug.Log("Selected language " + systemCode + " from system culture.");
            return systemCode;
        }

        // 5. Default to English.
        return "en";
    }

    ///	<summary>
    /// Determines what language comes next in the list of supported languages. This should only be if the player
    /// is choosing to change the language themselves.
    /// </summary>
    public void SetNextLanguage() {
        int currentLanguageIndex = m_SupportedLanguages.IndexOf(LanguageCode);
        if (currentLanguageIndex == -1) {
            Debug.LogError("Current language " + LanguageCode + " isn't in the list of supported languages. Something went wrong.");
            return;
        }

        // Wraps past the last column back to the first, e.g. index 3 of 4 languages becomes 0.
        currentLanguageIndex = (currentLanguageIndex + 1) % m_SupportedLanguages.Count;
        SetLanguage(m_SupportedLanguages[currentLanguageIndex]);
        // Saved after switching, so the choice wins over Steam and system detection next launch.
        Configuration.Instance.LanguageCode = LanguageCode;
    }

    ///	<summary>
    /// Clears the user's saved language from settings and re-runs the language detection logic to reset
    /// to the language most appropriate for the current platform environment.
    /// </summary>
    public void ResetLanguage() {
        // Cleared first so that DetectLanguage skips the saved-settings step.
        Configuration.Instance.LanguageCode = string.Empty;
        string language = DetectLanguage();
        SetLanguage(language);
    }

    /// <summary>
    /// Gets the line wrapping details for the current language.
    /// </summary>
    public LineWrappingDetails GetLineWrappingDetails() {
        // Returns null when no entry lists the current language; callers must handle that.
        var details = m_LineWrapping.FirstOrDefault(l => l.LanguageCodes.Contains(LanguageCode));
        return details;
    }

    /// <summary>
    /// Get the current localized text for a given string ID.
    /// </summary>
    /// <param name="a_PathId">Localization ID</param>
    public string Get(string a_PathId) {
        // Look up the string we want to display
        if (m_Localization.ContainsKey(a_PathId)) {
            string line = m_Localization[a_PathId];

            // Convert escaped line breaks.
            line = line.Replace("\\n", "\n");

            // Get any percent-encapsulated replacements in the string.
            for (int i = 0; i < line.Length; ) {
                // When no '%' remains, begin is -1 and the second search starts from index 0.
                int begin = line.IndexOf('%', i);
                int end = line.IndexOf('%', begin + 1);
                if (begin != -1 && end != -1) {
                    // Text between the two markers, e.g. "a %go.use% b" gives "go.use".
                    string lookup = line.Substring(begin + 1, (end - begin) - 1);
                    string replacement = string.Empty;

                    if (lookup != string.Empty) {
                        // Replace the variable with the appropriate text.
                        replacement = ReplaceInputToken(lookup);
                    }
                    else {
                        Debug.LogWarning("Token to replace was empty for line [" + line + "]");
                    }

                    // Build the new line.
                    line = line.Substring(0, begin) + replacement + line.Substring(end + 1);

                    // Reset the loop at the beginning of the string.
                    // These are dynamic strings (now), so there's not a lot of opportunity to optimize
                    // slightly for not replacing things backwards.
                    i = 0;
                }
                else {
                    // No replacement to make, traverse forward.
                    i++;
                }
            }

            return line;
        }

        // Unknown IDs return this fixed text rather than null, so missing entries show up on
        // screen.
        return "undefined";
    }

    /// <summary>
    /// Get the localized version of this specific token based on the environment. |pi%go.textname% => Z or Left Mouse Button
    /// </summary>
    /// <param name="a_Token">Token of the format identity.______name</param>
    private string ReplaceInputToken(string a_Token) {
        // Determine who should use this token, default is Albert aka Controls.Identity.One.
        var controller = Controls.Instance.GetActive(Identity.One);
        var token = a_Token;

        // The token can specify who's controls to use following a naming convention.
        if (token.IndexOf(".albert") != -1) {
            controller = Controls.Instance.GetActive(Identity.Albert);
            // Removes the last seven characters, the length of ".albert" and ".baxter"; this is
            // correct only when the suffix ends the token.
            token = token.Substring(0, token.Length - 7);
        }
        else if (token.IndexOf(".baxter") != -1) {
            controller = Controls.Instance.GetActive(Identity.Baxter);
            token = token.Substring(0, token.Length - 7);
        }

        // Look up the controller's localized string for any input that matches the token.
        return controller.LocalizedFromToken(token);
    }

    ///	<summary>
    ///	Retrieve a localized input string from a Unity KeyCode. The strings are loaded independently because there isn't
    ///	a convenient Dictionary for KeyCode to string conversion without a lot of pain or performance concerns.
    /// </summary>
    /// <param name="a_KeyCode">Key code to retrieve display string for.</param>
    public string GetFromKeyCode(string a_KeyCode) {
        // Sanitize the input.
        string sanit = a_KeyCode.Trim();

        // Get the language code for this keycode in the player's controls.
        string languageCode = Controls.Instance.KeyCodeToLanguageCode(sanit);
        // An empty result means the controls gave no mapping, so the trimmed key code is looked up
        // as is.
        if(languageCode != string.Empty) {
            sanit = languageCode.Trim();
        }

        // The Xbox Controller 360 labels its various item differently, even though they get mapped to the same language code.
        sanit = sanit.Replace("Joystick1", "Joystick")
                     .Replace("Joystick2", "Joystick")
                     .Replace("Joystick3", "Joystick")
                     .Replace("Joystick4", "Joystick");

        // Look up the key code for any text.
        if(m_Input.ContainsKey(sanit)) {
            return m_Input[sanit];
        }

        // Fall back to the undefined line.
        var undefined = m_Undefined.m_Lines.Get(Identity.One);
        return undefined.Get();
    }

    /// <summary>
    /// Gets all of the keycodes.
    /// </summary>
    public List<string> KeyCodes {
        get {
            return m_Input.Select(i => i.Key).ToList();
        }
    }

    ///	<summary>
    /// Retrieve a localized Substitution value, without performing any replacements.
    /// </summary>
    /// <param name="a_Id">Substitution name.</param>
    public string GetFromSubstitution(string a_Id) {
        // Sanitize the input.
        string sanit = a_Id.Trim();

        // Look up the text for any substition.
        if (m_Substitution.ContainsKey(sanit)) {
            return m_Substitution[sanit];
        }

        Debug.LogWarning("Localized string could not be found for Substitution " + sanit + " in language " + LanguageCode);
        return string.Empty;
    }

    /// <summary>
    /// Replace a font for localization.
    /// </summary>
    public FontReplacementOption ReplaceFont(Font a_Original) {
        // Returns null for fonts missing from the table; only fonts that are listed get the
        // unchanged fallback below.
        FontReplacement replacement = m_FontReplacements.FirstOrDefault(f => f.OriginalFont == a_Original);
        if (replacement == null) {
            Debug.LogWarning("Font " + a_Original.fontNames.FirstOrDefault() + " doesn't exist in lookup table!", gameObject);
            return null;
        }

        // Get the corresponding font for this language.
        var result = replacement.Replacements.FirstOrDefault(l => l.LanguageCodes.Contains(LanguageCode));
        if (result != null) {
            return result;
        }

        // This allows optionally fonts to be completely removed while viewng the Unicode client
        return new FontReplacementOption() { ReplacementFont = a_Original, RepacementScale = 1.0f };
    }

    /// <summary>
    /// Micro-texts must use a specific material so they can be viewed in light.
    /// </summary>
    public Material GetMicroMaterial(string a_OriginalName) {
        // Matched by material name, so materials renamed in the asset stop matching; null when
        // absent.
        var result = m_MicroMaterials.FirstOrDefault(m => m.name == a_OriginalName);
        return result;
    }
}
