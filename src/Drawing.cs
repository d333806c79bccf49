using UnityEngine;

/***
 * Debug line drawing
 */
public class Drawing {

	/// <summary>
	/// A shared 1x1 texture, created on the first draw and stretched into every line.
	/// </summary>
	public static Texture2D lineTex;
	// The rectangle should be positive, meaning rect.right > rect.left and rect.bottom> rect.top.
	public static void DrawLine( Rect rect ) {
		DrawLine( rect, GUI.contentColor, 1.0f );
	}
	public static void DrawLine( Rect rect, Color color ) {
		DrawLine( rect, color, 1.0f );
	}
	public static void DrawLine( Rect rect, float width ) {
		DrawLine( rect, GUI.contentColor, width );
	}
	public static void DrawLine( Rect rect, Color color, float width ) {
		DrawLine( new Vector2( rect.x, rect.y ), new Vector2( rect.x + rect.width, rect.y + rect.height ), color, width );
	}
	public static void DrawLine( Vector2 pointA, Vector2 pointB ) {
		DrawLine( pointA, pointB, GUI.contentColor, 1.0f );
	}
	public static void DrawLine( Vector2 pointA, Vector2 pointB, Color color ) {
		DrawLine( pointA, pointB, color, 1.0f );
	}
	public static void DrawLine( Vector2 pointA, Vector2 pointB, float width ) {
			DrawLine( pointA, pointB, GUI.contentColor, width );
	}
	/// <summary>
	/// This uses GUI state, so it must be called from OnGUI. For A = (0, 0) and B = (3, 4), the
	/// texture is scaled to 5 by width and then rotated about 53 degrees about A.
	/// </summary>
	public static void DrawLine( Vector2 pointA, Vector2 pointB, Color color, float width ) {
		Matrix4x4 matrix = GUI.matrix;
		
		// Create a single-pixel texture if it doesn't exist
		if( !lineTex ) {
			lineTex = new Texture2D( 1, 1 );
		}
		// Store current GUI color, so we can switch it back later,
		// and set the GUI color to the color parameter
		Color savedColor = GUI.color;
		GUI.color = color;
		// Determine the angle of the line.
		float angle = Vector3.Angle( pointB-pointA, Vector2.right );
		// Vector3.Angle always returns a positive number.
		// If pointB is above pointA, then angle needs to be negative.
		if( pointA.y > pointB.y ) { angle = -angle; }
		// Use ScaleAroundPivot to adjust the size of the line.
		// We could do this when we draw the texture, but by scaling it here we can use
		//  non-integer values for the width and length (such as sub 1 pixel widths).
		// Note that the pivot point is at +.5 from pointA.y, this is so that the width of the line
		//  is centered on the origin at pointA.
		GUIUtility.ScaleAroundPivot( new Vector2( (pointB-pointA).magnitude, width ), new Vector2( pointA.x, pointA.y + 0.5f ) );
		// Set the rotation for the line.
		//  The angle was calculated with pointA as the origin.
		GUIUtility.RotateAroundPivot( angle, pointA );
		// Finally, draw the actual line.
		// We're really only drawing a 1x1 texture from pointA.
		// The matrix operations done with ScaleAroundPivot and RotateAroundPivot will make this
		//  render with the proper width, length, and angle.
		GUI.DrawTexture( new Rect( pointA.x, pointA.y, 1, 1 ), lineTex );
		// Restoring the matrix undoes both the scale and the rotation, so later GUI drawing is
		// unaffected.
		GUI.matrix = matrix;
		// Restore the GUI color
		GUI.color = savedColor;
	}
}
