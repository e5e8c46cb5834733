/*
 * Loads the translations of one language on waking and answers lookups by key. Awake keeps the
 * first instance as the shared one and reads currentLanguage plus ".json" from StreamingAssets
 * into a dictionary, then sets isReady and has each registered static text translate itself. If
 * the file is missing, an error is logged, isReady stays false and every lookup returns its key.
 * Fonts are held here for the static texts to choose from.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Loads StreamingAssets/currentLanguage.json and gives the text of a key; registered static texts
/// are translated again once it is ready.
/// </summary>
public class LocalizationManager : MonoBehaviour
{
    public static LocalizationManager instance;
    public string currentLanguage = "en";
    public Font enFont1;
    public Font enFont2;
    public Font otherFont;
    public List<LocalizationStaticText> localizationStaticTexts = new List<LocalizationStaticText>();
    private Dictionary<string, string> localizedText = new Dictionary<string, string>();
    private bool isReady = false;

    void Awake()
    {
        if (instance == null) instance = this;
        else if (instance != this) Destroy(gameObject);

        // Set by the scene before it activates the manager, so this reads the requested language.
        LoadLocalizedText(currentLanguage + ".json");
    }

    void LoadLocalizedText(string fileName)
    {
        string filePath = Path.Combine(Application.streamingAssetsPath, fileName);
        if (!File.Exists(filePath))
        {
            Debug.LogError("Cannot find file " + filePath);
            return;
        }
        LocalizationData data = JsonUtility.FromJson<LocalizationData>(File.ReadAllText(filePath));
        foreach (LocalizationItem item in data.items)
        {
            // A repeated key keeps the value from its last item.
            localizedText[item.key] = item.value;
        }
        // Set before the texts translate, so any of them that checks readiness already sees true.
        isReady = true;
        foreach (LocalizationStaticText text in localizationStaticTexts)
        {
            text.LocalizationText();
        }
    }

    public bool GetIsReady()
    {
        return isReady;
    }

    /// <summary>
    /// A key with no entry is given back as it is.
    /// </summary>
    public string GetLocalizedValue(string key)
    {
        string value;
        return localizedText.TryGetValue(key, out value) ? value : key;
    }
}

[System.Serializable]
public class LocalizationData
{
    public LocalizationItem[] items;
}

[System.Serializable]
public class LocalizationItem
{
    public string key;
    public string value;
}
