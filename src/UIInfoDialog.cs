/*
 * Holds a dialog's label and button; closing is delegated to MainController.closeDialog.
 */
using UnityEngine;

public class UIInfoDialog : MonoBehaviour {

	public UILabel	desc;
	
	public UIDestroyDialogBtn btn;
	
	public void closeDialog(){
		MainController.closeDialog();
	}
}
