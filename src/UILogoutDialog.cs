/*
 * Holds a logout dialog's description label and its confirm and cancel button objects.
 */
using UnityEngine;

public class UILogoutDialog : MonoBehaviour {

    public UILabel desc;
    public GameObject confirmBtnObj;
    public GameObject cancelBtnObj;
	
}
