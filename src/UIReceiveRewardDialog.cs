/*
 * Holds a reward dialog's confirm button script, description label, and confirm and cancel
 * objects.
 */
using UnityEngine;

public class UIReceiveRewardDialog : MonoBehaviour {
	public UIConfirmReceiveRewardBtn confirmBtn;
	public UILabel desc;
	public GameObject confirmReceiveRewardBtnObj;
	public GameObject cancelBtnObj;
}
