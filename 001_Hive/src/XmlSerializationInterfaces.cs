/*
 * Two XML contracts: streaming through XmlWriter and XmlReader, with a version defaulting to -1,
 * or working on a whole XmlDocument.
 */
using System.Xml;

public interface IXmlSerializable
{
  void Serialize(XmlWriter writer);

  void Deserialize(XmlReader reader, int version = -1);
}

public interface IXmlDocumentSerializable
{
  void Serialize(XmlDocument xml);

  void Deserialize(XmlDocument xml);
}
