/*
 * XML model for a PathCollection document: LangPath entries with a lang attribute, each holding
 * FilePath elements whose text is a name and whose index attribute is a number. Save writes the
 * object with XmlSerializer; Load and LoadFromText read one back from a file or a string.
 */
using System.IO;
using System.Xml;
using System.Xml.Serialization;


public class FilePath
{
    [XmlText()]
    public string Name;

    [XmlAttribute("index")]
    public int Index;
}

public class LangPath
{
    [XmlAttribute("lang")]
    public string lang;

    public FilePath[] FilePath;
}

[XmlRoot("PathCollection")]
public class PathContainer
{
    public LangPath[] LangPath;
    
    public void Save(string path)
    {
        var serializer = new XmlSerializer(typeof(PathContainer));
        // FileMode.Create overwrites any existing file at the path.
        using (var stream = new FileStream(path, FileMode.Create))
        {
            serializer.Serialize(stream, this);
        }
    }

    /// <summary>
    /// Returns a new deserialized object and leaves this instance unchanged.
    /// </summary>
    public PathContainer Load(string path)
    {
        var serializer = new XmlSerializer(typeof(PathContainer));
        using (var stream = new FileStream(path, FileMode.Open))
        using (var reader = XmlReader.Create(stream, SafeReaderSettings()))
        {
            return serializer.Deserialize(reader) as PathContainer;
        }
    }

    public PathContainer LoadFromText(string text)
    {
        var serializer = new XmlSerializer(typeof(PathContainer));
        using (var reader = XmlReader.Create(new StringReader(text), SafeReaderSettings()))
        {
            return serializer.Deserialize(reader) as PathContainer;
        }
    }

    /// <summary>
    /// Readers built with these settings reject DTDs and resolve no external resources.
    /// </summary>
    static XmlReaderSettings SafeReaderSettings()
    {
        var settings = new XmlReaderSettings();
        settings.ProhibitDtd = true;
        settings.XmlResolver = null;
        return settings;
    }
}
