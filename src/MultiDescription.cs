/*
 * Builds localized text that describes a drink from five levels: drink, milk, sugar, tea and
 * temperature. UpdateElement changes one level within its maximum and then picks a phrase id from
 * the tea, milk and sugar levels. It expands each %-marked adjective or noun into a text for that
 * level, and shows either the 'use' text or the plain description depending on the drink level.
 * UpdateSolution separately lists a success state's items as bullet lines. Both are rebuilt when
 * the language changes.
 */
using System.Collections.Generic;

using UnityEngine;

[System.Serializable]
public class GoalDescription
{
    public int m_Value;
    public string m_Element = "Unknown";
    public List<string> m_Descriptions = new List<string>(); // All descriptions of this element.
    public bool m_ShowInSolution = true;
}

public class MultiDescription : MonoBehaviour
{
    public TextAsset m_SubstitutionCSV;

    [SerializeField]
    private TextMesh m_DescText;
    [SerializeField]
    private TextMesh m_DrinkText;
    [SerializeField]
    private GameObject m_DescObject;
    [SerializeField]
    private GameObject m_DrinkObject;
    public TextMesh m_SolutionText;

    private Dictionary<DescriptionType, int> m_Values;
    private Dictionary<DescriptionType, int> m_Max;

    private MultiDescriptionSuccess m_Success;

    public string m_UpdateEvent = string.Empty; // Event that fires when the description changes.

    private void Start()
    {
        DeepSingleton<Language>.Instance.OnLanguageChanged += OnLanguageChanged;

        m_Values = new Dictionary<DescriptionType, int>
        {
            { DescriptionType.DRINK, 0 }, { DescriptionType.MILK, 0 }, { DescriptionType.SUGAR, 0 }, { DescriptionType.TEA, 0 }, { DescriptionType.TEMP, 1 } // Note defaulting to water.
        };
        // These are the upper limits for UpdateElement's clamp; levels never go below 0.
        m_Max = new Dictionary<DescriptionType, int>
        {
            { DescriptionType.DRINK, 1 }, { DescriptionType.MILK, 1 }, { DescriptionType.SUGAR, 3 }, { DescriptionType.TEA, 2 }, { DescriptionType.TEMP, 5 }
        };

        // An increment of 0 leaves every level unchanged but rebuilds both texts and sends the
        // update event.
        UpdateElement(DescriptionType.TEA); // Force an update.
    }

    private void OnDestroy()
    {
        // Unsubscribes only when the Language singleton reports that it is instantiated.
        if (DeepSingleton<Language>.Instantiated)
        {
            DeepSingleton<Language>.Instance.OnLanguageChanged -= OnLanguageChanged;
        }
    }

    private void OnLanguageChanged()
    {
        UpdateElement(DescriptionType.TEA);

        if (m_Success != null)
        {
            UpdateSolution(m_Success);
        }
    }

    public void UpdateSolution(MultiDescriptionSuccess a_Success)
    {
        // The state is kept so OnLanguageChanged can rebuild the solution in the new language.
        m_Success = a_Success;

        if (m_SolutionText)
        {
            string solutionText = string.Empty;

            // The 'description' substitution is read as a comma-separated list of parts, with its
            // '%' markers removed.
            string[] descriptionParts = DeepSingleton<Language>.Instance.GetFromSubstitution("description").Replace("%", string.Empty).Split(new char[] { ',' });
            foreach (string part in descriptionParts)
            {
                string matchPart = part;

                foreach (SuccessMatch match in a_Success.m_State)
                {
                    string comparisonString = match.m_Type.ToString().ToLowerInvariant();

                    // Only the first match adds a suffix. For example, a part containing "sugar"
                    // whose match has value 2 is looked up as that part plus "_2". A part with no
                    // match is looked up as it stands.
                    if (part.Contains(comparisonString))
                    {
                        matchPart = matchPart + "_" + match.m_Value;
                        break;
                    }
                }

                if (matchPart != string.Empty)
                {
                    // Parts with an empty lookup result add no line.
                    string result = DeepSingleton<Language>.Instance.GetFromSubstitution(matchPart);
                    if (result != string.Empty)
                    {
                        solutionText += "· " + result + "\n";
                    }
                }
            }

            m_SolutionText.text = solutionText;
        }
    }

    public void UpdateElement(DescriptionType a_Type, int a_Increment = 0, bool a_Set = false, int a_SetTo = 0)
    {
        // The value is clamped to 0 and the maximum. For example, sugar at 3 plus 1 stays at 3,
        // and setting it to -2 gives 0.
        int value = m_Values[a_Type] + a_Increment;
        if (a_Set)
        {
            value = a_SetTo;
        }

        m_Values[a_Type] = Mathf.Clamp(value, 0, m_Max[a_Type]);

        // Both texts are always rebuilt: the drink text uses the "use_" phrase id and the
        // description text uses the plain one.
        m_DrinkText.text = GetLocalizedString(GetPhraseId(1));
        m_DescText.text  = GetLocalizedString(GetPhraseId(0));

        // Exactly one of the two objects is shown: the drink object when the drink level is 1,
        // otherwise the description object.
        m_DrinkObject.SetActiveT(m_Values[DescriptionType.DRINK] == 1);
        m_DescObject.SetActiveT(m_Values[DescriptionType.DRINK] != 1);

        // Tell everyone
        Events.Send(this, m_UpdateEvent, this);
    }

    private string GetLocalizedString(string a_PhraseId)
    {
        // Splitting on '%' leaves the placeholder words as separate pieces between the literal
        // text.
        string[] unsubstitutedWords = DeepSingleton<Language>.Instance.GetFromSubstitution(a_PhraseId).Split(new char[] { '%' });

        // Go through words, checking adjective and noun substitutions.
        string result = string.Empty;
        foreach (string word in unsubstitutedWords)
        {
            if (word.Contains("tempadj"))
            {
                // For example, a piece containing "tempadj" with a temperature level of 3 is
                // replaced by the lookup of that piece plus "_3".
                result += DeepSingleton<Language>.Instance.GetFromSubstitution(word + "_" + m_Values[DescriptionType.TEMP]);
            }
            else if (word.Contains("sugaradj") || word.Contains("sugarnoun"))
            {
                result += DeepSingleton<Language>.Instance.GetFromSubstitution(word + "_" + m_Values[DescriptionType.SUGAR]);
            }
            else if (word.Contains("milkadj"))
            {
                result += DeepSingleton<Language>.Instance.GetFromSubstitution(word + "_" + m_Values[DescriptionType.MILK]);
            }
            else
            {
                result += word;
            }
        }

        // Sometimes there' extra empty formatting in here. Clean it up.
        for (int i = 0; i < 3; ++i) // Just to make sure even a lot of extra is covered.
        {
            // Each pass roughly halves every run of spaces, so three passes reduce any run of up
            // to 8 spaces to one. For example, 8 spaces become 4, then 2, then 1.
            result = result.Replace("  ", " ");
        }

        return result;
    }

    // Note: this decides if the drink is in "use" mode or not.
    private string GetPhraseId(int a_DrinkValue)
    {
        // For example, a drink level of 1 with tea at 0 and milk at 1 gives "use_milk". Drink at 0
        // with tea at 2 gives "tea", and no tea, no milk and some sugar gives "noliquid".
        string result = a_DrinkValue == 1 ? "use_" : string.Empty;

        if (m_Values[DescriptionType.TEA] == 0 && m_Values[DescriptionType.MILK] == 0)
        {
            if (m_Values[DescriptionType.SUGAR] == 0)
            {
                result += "empty";
            }
            else
            {
                result += "noliquid";
            }
        }
        else if (m_Values[DescriptionType.TEA] == 0)
        {
            result += "milk";
        }
        else if (m_Values[DescriptionType.TEA] == 1)
        {
            result += "water";
        }
        else
        {
            result += "tea";
        }

        return result;
    }

    private string GetPhraseId()
    {
        return GetPhraseId(m_Values[DescriptionType.DRINK]);
    }

    public int GetValue(DescriptionType a_Type)
    {
        return m_Values[a_Type];
    }
}
