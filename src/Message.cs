/*##################################################################
 * 
 *  Message class
 * 
 * #################################################################
 */

public class Message 
{
	public string id;
	public int type;
	public int itemId;
	public int qty;
	
	/// <summary>
	/// Stores the four values unchanged; type is compared with MessageController.MSG_TYPE values
	/// when the message list is drawn.
	/// </summary>
	public Message( string id, int type, int itemId, int qty )
	{
		this.id	 		= id;
		this.type 		= type;
		this.itemId 	= itemId;
		this.qty 		= qty; 
	}  
}
