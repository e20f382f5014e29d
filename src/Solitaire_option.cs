using System.IO;
using System.Xml;

/// <summary>
/// Local copies of server XML (the level table, the last profile reply).
/// </summary>
public class Solitaire_option
{
	public static void writeXml(string _path, XmlDocument _doc)
	{
		string dir = Path.GetDirectoryName(_path);
		if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
		{
			Directory.CreateDirectory(dir);
		}
		XmlWriterSettings settings = new XmlWriterSettings();
		settings.Indent = true;
		using (XmlWriter writer = XmlWriter.Create(_path, settings))
		{
			_doc.Save(writer);
		}
		c_util.N_LOG("writeXml " + _path);
	}
}
