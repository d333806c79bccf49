/*
 * On awake, starts an endless yoyo tween that swings the object from a rotation of (0, 0, 8) back
 * to its own rotation in 0.1 s; stop pauses it.
 */
using UnityEngine;
using Holoville.HOTween;

public class UIShakeAnimation : MonoBehaviour {
	
	public GameObject obj;
	private Sequence mySequence;
	
	void Awake() {
		mySequence = new Sequence(new SequenceParms().Loops(-1, LoopType.Yoyo));
        mySequence.Append(HOTween.From(obj.transform, 0.1f, new TweenParms()
			.Prop("rotation", new Vector3(0, 0, 8))
			.Ease(EaseType.EaseOutBack)));
		mySequence.Play();	
	}
	
	public void stop() {
		mySequence.Pause();
	}
}
