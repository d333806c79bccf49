/*
 * XMLNode stack built on ArrayList: Push appends and returns the new count, and Pop removes the
 * last item.
 */
using System.Collections;

public class XMLNodeList : ArrayList
{
	public XMLNodeList() {
	}

	public XMLNode Pop () {
		XMLNode n = null;
		n = this[this.Count - 1] as XMLNode;
		Remove(n);

		return n;
	}

	public int Push (XMLNode item) {
		Add (item);
		return this.Count;
	}
}
