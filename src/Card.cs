/*##################################################################
 * 
 *  Card: a collection card the player owns
 * 
 * #################################################################
 */

public class Card 
{
	public int id;
	public int quantity;
	
	public Card( int id, int quantity )
	{
		this.id	 		= id;
		this.quantity 	= quantity;
	}
}
