using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// The game's own texts (menus, options, vehicle and mission messages) in the chosen language. A
/// persistent singleton of the boot scene: it must wake before MainManager, whose _RESET loads the
/// texts. file_languages holds one XML file per language (0 English, 1 German), read the same way
/// MissionBehavior reads its texts: every data/texts/textType, then its list/text nodes, in order.
/// </summary>
public class TextsManager : MonoBehaviour
{
    private static TextsManager instance;
    public static TextsManager Instance { get { return instance; } }

    string debugTitle = "TextsManager: ";

    // Multi-Language
    [SerializeField]
    private TextAsset[] file_languages;
    List<string> textsList;

    private void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void _Load_MainTexts(int language)
    {
        DebugManager.Log(debugTitle + "carregando textos do idioma " + language);
        new XmlLoader().Load_Local(file_languages[language], "data/texts/textType", Load_MainTexts_Xml);
    }
    void Load_MainTexts_Xml(XmlNodeList list)
    {
        textsList = new List<string>();
        foreach (XmlNode node in list)
        {
            foreach (XmlNode textNodes in node.SelectNodes("list/text"))
            {
                textsList.Add(textNodes.InnerText);
            }
        }
    }
    public List<string> _textsList { get { return textsList; } }
}
