/*
 * Shows a news entry's title, and its body followed by a newline and a dashed separator line.
 */
using UnityEngine;

public class UINewsItem : MonoBehaviour {
	public UILabel title;
	public UILabel body;
	public UISprite bg;
	
	
	public void setup(string title, string body) {
		this.title.text = title;
		string line = "------------------------------------------------------";
		this.body.text = body + '\n' + line;
	}
}
