/*
 * On awake, moves the wave sprite endlessly up and down, tweening its local y linearly to posy
 * over one second and back.
 */
using UnityEngine;
using Holoville.HOTween;

public class UIWaveAnimation : MonoBehaviour {
	public UISprite wave;
	public int posy;
	
	void Awake() {
		Sequence mySequence = new Sequence(new SequenceParms().Loops(-1, LoopType.Yoyo));
		mySequence.Append(HOTween.To(wave.transform, 1f, new TweenParms()
			.Prop("localPosition", new Vector3(wave.transform.localPosition.x, posy, wave.transform.localPosition.z))
			.Ease(EaseType.Linear)));
		mySequence.Play();
	}
}
