/*
 * In Awake, starts an endless HOTween yoyo that scales the button sprite to 47 by 18 over 0.3
 * seconds and back.
 */
using UnityEngine;
using Holoville.HOTween;

public class UIUltimateBtn : MonoBehaviour {
	
	public UISprite btn;
	public int posy;
	// Use this for initialization
	void Awake () {
		 Sequence mySeq;
		 mySeq = new Sequence(new SequenceParms().Loops(-1, LoopType.Yoyo));
		 mySeq.Append(HOTween.To(btn.transform, 0.3f, new TweenParms().Prop("localScale", new Vector3(47, 18, 1)).Ease(EaseType.Linear)));
		 mySeq.Play();	
	}
}
