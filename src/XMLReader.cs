/*
 * On Awake, loads localized text from the Vietnamese asset when the system language is Vietnamese
 * and from the default asset otherwise. It stores key and name pairs in a static list that every
 * lookup reads. GetContentText fetches a name by key, and GetContentMission gathers the names of
 * keys starting with "text_achieve_", which Awake passes to SaveLocalGame once loading ends.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Security.AccessControl;
using CodeStage.AntiCheat.ObscuredTypes;

public class XMLReader : MonoBehaviour
{

    public TextAsset txtLanguage;
    public TextAsset txtLanguageVi;

    /// <summary>
    /// The list is never cleared, so each further Awake appends another copy of the table.
    /// </summary>
    public static List<TxtLanguage> entries = new List<TxtLanguage>();
    private XMLInStream inStream;
    // Use this for initialization
    void Awake()
    {
       
        if (Application.systemLanguage == SystemLanguage.Vietnamese)
        {
            inStream = new XMLInStream(txtLanguageVi.text);
        }
        else
        {
            inStream = new XMLInStream(txtLanguage.text);
        }
        DontDestroyOnLoad(this.gameObject);

        inStream.List("text", entryStream =>
        {
            string valuename = string.Empty;
            string key = string.Empty;
            // Each text element's key is read, and its name comes from the cn attribute only when
            // that attribute is present; otherwise the name stays the empty string.
            if (entryStream.Attribute("key", out key).HasAttribute("cn"))
            {
                entryStream.Attribute("key", out key).Attribute("cn", out valuename);
            }
            entries.Add(new TxtLanguage(key,(valuename)));


        });
        SaveLocalGame.arrContentMission = GetContentMission();
    }

    public static string GetContentText(string key)
    {
        string value = string.Empty;
        // Scans the whole list, so the last entry with a matching key wins, and an unknown key
        // returns the empty string.
        for (int i = 0; i < entries.Count; i++)
        {
            if (entries [i].key == key)
            {
                value = entries [i].name;
            }
        }
        return value;
        
    }

    public static List<ObscuredString> GetContentMission()
    {
        List<ObscuredString> arrValue = new List<ObscuredString>();
        for (int i = 0; i < entries.Count; i++)
        {
            if (entries [i].key.StartsWith("text_achieve_"))
            {
                // Entries are gathered in file order.
                arrValue.Add (entries [i].name);
            }
        }
        return arrValue;

    }

    public class TxtLanguage
    {
        public string name;
        public string key;

        public TxtLanguage(string mkey, string mname)
        {
            key = mkey;
            name = mname;
        }
    }
}
