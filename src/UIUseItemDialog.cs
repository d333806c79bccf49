/*
 * Holds a use-item dialog's confirm button script, description label, and confirm and cancel
 * objects.
 */
using UnityEngine;

public class UIUseItemDialog : MonoBehaviour {
	public UIConfirmUseItemBtn confirmBtn;
	public UILabel desc;
	public GameObject confirmBtnObj;
	public GameObject cancelBtnObj;
	
}
