/*
 * Replaces a Text component's content with its localized value and sets the font by language. Each
 * instance adds itself to LocalizationManager.localizationStaticTexts in Start and localizes once
 * there.
 */
using UnityEngine.UI;
using UnityEngine;

public class LocalizationStaticText : MonoBehaviour
{
    public string key;
    public bool isUseFont2;
    public bool isItalic;

    void Start()
    {
        LocalizationManager.instance.localizationStaticTexts.Add(this);
        LocalizationText();
    }

    private void OnEnable()
    {
    }

    // Update is called once per frame
    void Update()
    {


    }

    public void LocalizationText()
    {
        string keyText;
        Text txt = GetComponent<Text>();
        if (txt == null)
            return;

        // With an empty key, the text currently shown is the lookup key, so after one replacement
        // a later call looks up the replaced text.
        if (key != string.Empty)
        {
            keyText = key;
        }
        else
        {
            keyText = txt.text;
        }

        // If localization is not ready, text and font are left as they are.
        if (!LocalizationManager.instance.GetIsReady())
            return;
        txt.text = LocalizationManager.instance.GetLocalizedValue(keyText);
        if (LocalizationManager.instance.currentLanguage == "en")
        {
            if (isUseFont2)
                txt.font = LocalizationManager.instance.enFont2;
            else
                txt.font = LocalizationManager.instance.enFont1;
            txt.fontStyle = FontStyle.Normal;
        }
        else
        {
            txt.font = LocalizationManager.instance.otherFont;
            // Italic replaces Bold instead of combining with it.
            txt.fontStyle = FontStyle.Bold;
            if(isItalic)
                txt.fontStyle = FontStyle.Italic;
        }
    }
}
