/*
 * Holds the current language for a scene and raises LanguageChanged when it changes. It also looks
 * up localized strings from a keyed table edited in the inspector. Awake registers the single
 * static instance that other code reaches through Instance. GetTextByKey finds an entry by key and
 * returns that entry's field for the current language.
 */
using AdvancedInspector;
using System;
using System.Linq;
using UnityEngine;

[AdvancedInspector(true)]
public class LanguageManager : MonoBehaviour
{
    private static LanguageManager instance;

    public delegate void LanguageEvent(Language language);
    public event LanguageEvent LanguageChanged;

    [Expandable(true)]
    public Text[] texts;

    private Language language;

    void Awake()
    {
        // If a second manager wakes while the static still refers to another, it throws and the
        // first stays the one Instance returns.
        if (instance != null)
        {
            throw new Exception("Only one " + GetType() + " instance can be created per level.");
        }
        instance = this;
    }

    public static LanguageManager Instance
    {
        get
        {
            return instance;
        }
    }

    public Language Language
    {
        set
        {
            // Assigning the language already set does not raise the event.
            if (value == language)
            {
                return;
            }
            language = value;
            if (LanguageChanged != null)
            {
                LanguageChanged(language);
            }
        }
        get
        {
            return language;
        }
    }

    public string GetTextByKey(string key)
    {
        var query = from text in texts where key == text.key select text;
        // If several entries share a key, only the first in array order is used.
        Text languageText = query.ToArray().Length > 0 ? query.ToArray()[0] : null;
        if(languageText != null)
        {
            switch (language)
            {
                case Language.English:
                    return languageText.english;
                case Language.Spanish:
                    return languageText.spanish;
                case Language.Portuguese:
                    return languageText.portuguese;
                case Language.French:
                    return languageText.french;
            }
        }
        else
        {
            // An unknown key throws rather than returning an empty string.
            throw new Exception("No text for key '" + key + "' was found.");
        }
        // Reached only when the current language is none of the four handled cases.
        return null;
    }

    [Serializable]
    public class Text
    {

        public string key;

        [TextField(TextFieldType.Area)]
        public string english;

        [TextField(TextFieldType.Area)]
        public string spanish;

        [TextField(TextFieldType.Area)]
        public string portuguese;

        [TextField(TextFieldType.Area)]
        public string french;

        public override string ToString()
        {
            return key;
        }
    }
}
