using System.Xml;

public static class XmlLoader {

	/// <summary>
	/// The node's children as a list.
	/// </summary>
	public static XmlNodeList ConvertNode2NodeList(XmlNode node) {
		return node.ChildNodes;
	}

	/// <summary>
	/// Removes the comments among the nodes and their descendants from the document.
	/// </summary>
	public static void RemoveCommentFromXmlNodeList(XmlNodeList nodeList) {
		// Backwards, as removing a child shortens the live list.
		for (int i = nodeList.Count - 1; i >= 0; i--) {
			XmlNode node = nodeList[i];
			if (node.NodeType == XmlNodeType.Comment) {
				node.ParentNode.RemoveChild(node);
			} else {
				RemoveCommentFromXmlNodeList(node.ChildNodes);
			}
		}
	}

	/// <summary>
	/// The node's children with that element name.
	/// </summary>
	public static XmlNodeList GetNodeList(XmlNode node, string name) {
		return node.SelectNodes(name);
	}
}
