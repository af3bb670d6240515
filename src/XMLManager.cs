/*
 * Loads an XML text asset from Resources/XML at Start and looks up strings by element tag name.
 * Get_XmlString returns the text of the first element with that tag, or an empty string when none
 * exists.
 */
using UnityEngine;
using System.Xml;

public class XMLManager : MonoBehaviour
{
    string strFilename;
    XmlDocument xmldoc = new XmlDocument();

    void Start()
    {
        strFilename = "language_zh_cn";
        Xml_Load();
    }

    void Xml_Load()
    {
        TextAsset textAsset = (TextAsset)Resources.Load("XML/" + strFilename);
        // textAsset is null if no asset with that name exists under Resources/XML, and then
        // reading .text throws.
        xmldoc.LoadXml(textAsset.text);
    }

    public string Get_XmlString(string strValue)
    {
        XmlNodeList nodeList = xmldoc.GetElementsByTagName(strValue);
        // The XmlNodeList indexer gives null when the list is empty, so a missing tag returns an
        // empty string instead of throwing.
        if (nodeList[0] == null)
        {
            return string.Empty;
        }
        return nodeList[0].InnerText;
    }
}
