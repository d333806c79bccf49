using System.Xml;

/// <summary>
/// Turns XML text into XMLNodes: each element is an XMLNode in an XMLNodeList kept under its tag
/// name in the parent, and each attribute is a string under "@name". So &lt;root&gt;&lt;data id="1"/&gt;
/// &lt;/root&gt; is read with GetNodeList("root&gt;0&gt;data") and then GetValue("@id").
/// </summary>
public class XMLParser {
	
	public XMLNode Parse(string content) {
		XmlDocument doc = new XmlDocument();
		doc.LoadXml(content);
		
		XMLNode rootNode = new XMLNode();
		addChildren(rootNode, doc);
		return rootNode;
	}
	
	private void addChildren(XMLNode node, XmlNode element) {
		foreach (XmlNode child in element.ChildNodes) {
			if (child.NodeType != XmlNodeType.Element) {
				continue;
			}
			
			XMLNode childNode = new XMLNode();
			foreach (XmlAttribute attribute in child.Attributes) {
				childNode["@" + attribute.Name] = attribute.Value;
			}
			addChildren(childNode, child);
			
			XMLNodeList list = node[child.Name] as XMLNodeList;
			if (list == null) {
				list = new XMLNodeList();
				node[child.Name] = list;
			}
			list.Push(childNode);
		}
	}
}
