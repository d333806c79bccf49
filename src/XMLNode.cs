using System;
using System.Collections;

public class XMLNode : Hashtable {
	public XMLNode() {
	}
	
	public XMLNodeList GetNodeList (string path) {
		return GetObject(path) as XMLNodeList;
	}
	
	public XMLNode GetNode (string path) {
		return GetObject(path) as XMLNode;
	}
	
	public string GetValue (string path) {
		return GetObject(path) as string;
	}
	
	/// <summary>
	/// Splits on '&gt;'; a segment after a list name is a numeric index, as in
	/// root&gt;item&gt;0&gt;name.
	/// </summary>
	private Object GetObject (string path) {
		// split the path 
		string[] parts = path.Split(new Char[] {'>'});
		
		// first check we have a document
		XMLNode node = this;
		XMLNodeList list = null;
		
		bool nextIsIndex = false;
		for (int i = 0; i < parts.Length; i++) {
			Object next;
			if (nextIsIndex) {
				// int.Parse throws on a non-numeric segment, and an index out of range also
				// throws.
				node = list[int.Parse(parts[i])] as XMLNode;
				next = node;
				nextIsIndex = false;
			} else {
				next = node[parts[i]];
				// The as cast yields null for an ArrayList that is not an XMLNodeList.
				if (next is ArrayList) {
					list = next as XMLNodeList;
					nextIsIndex = true;
				} else {
					if (i != (parts.Length - 1)) { // hack to see if we're going "too far"
						string errors = string.Empty;
						for (int j = 0; j <= i; j++) {
							errors += ">" + parts[j];
						}
						// The path goes on past a value: it does not resolve.
						return null;
					}
					return next;
				}
			}
		}
		
		// A path ending on a list name returns the list itself.
		if (nextIsIndex) {
			return list;
		}
		else {
			return node;
		}
	}
}
