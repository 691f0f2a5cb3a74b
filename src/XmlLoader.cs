using System.Xml;
using UnityEngine;

/// <summary>
/// Reads XML shipped with the game as a TextAsset. Load_Local parses the asset's text, selects the
/// nodes of the xpath and hands them to the callback before returning.
/// </summary>
public class XmlLoader
{
    public void Load_Local(TextAsset file, string xpath, XmlLoaderLocalComplete onComplete)
    {
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.LoadXml(file.text);
        onComplete(xmlDoc.SelectNodes(xpath));
    }
}
