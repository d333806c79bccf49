/*
 * Parses a '$'-separated string of six integers into tutorial flags, where 0 means false and any
 * other number means true; for example, "1$0$0$1$0$0" sets showedUltimate and showedSpecialWeapon.
 * The constructor throws if there are fewer than six parts or if a part is not an integer.
 */
using System;
using UnityEngine;


public class TutorialStatus
{
	public bool showedUltimate;
	public bool showedPowershot;
	public bool showedAttack;
	public bool showedSpecialWeapon;
	public bool showedSingleUsedItem;
	public bool showedAvoidHitingBomb;
	public TutorialStatus(string data)
	{
		string[] szTemp = data.Split('$');
		showedUltimate = (int.Parse(szTemp[0]) == 0) ? false : true;
		showedPowershot = (int.Parse(szTemp[1]) == 0) ? false : true;
		showedAttack = (int.Parse(szTemp[2]) == 0) ? false : true;
		showedSpecialWeapon = (int.Parse(szTemp[3]) == 0) ? false : true;
		showedSingleUsedItem = (int.Parse(szTemp[4]) == 0) ? false : true;
		showedAvoidHitingBomb = (int.Parse(szTemp[5]) == 0) ? false : true;
	}
}
