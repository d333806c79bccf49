/*##################################################################
 * 
 *  News class
 * 
 * #################################################################
 */

public class News 
{ 
	public int id;
	public string title;
	public string body;
	
	/// <summary>
	/// Stores the three values as given; nothing is checked, so a null title or body passes through
	/// unchanged.
	/// </summary>
	public News( int id, string title, string body )
	{
		this.id	 	 = id;
		this.title 	 = title;
		this.body 	 = body;
	}
}
