/*
 * Holds a purchase dialog's confirm button script, description label, and confirm and cancel
 * button objects.
 */
using UnityEngine;

public class UIPurchaseDialog : MonoBehaviour {
	public UIConfirmPurchaseBtn confirmPurchaseBtn;
	public UILabel desc;
	public GameObject confirmPurchaseBtnObj;
	public GameObject cancelPurchaseBtnObj;
}
