/*
 * Animates a loading indicator: a HOTween sequence scales the sprite back and forth without end,
 * while the label gains one dot every 0.2 seconds and then starts over.
 */
using UnityEngine;
using Holoville.HOTween;

public class UILoading : MonoBehaviour {

	private float mNextChar;
	
	private int mOffset = 6;
	
	public GameObject sprite;
	
	public float timer;
	
	private string loadingText = "Loading...";
	
	public UILabel mText;
	
	void Awake () {
		Sequence mySeq;
		mySeq = new Sequence(new SequenceParms().Loops(-1, LoopType.Yoyo));
		mySeq.Append(HOTween.To(sprite.transform, 0.3f, new TweenParms().Prop("localScale", new Vector3(51, 51, 1)).Ease(EaseType.Linear)));
		mySeq.Play();	
		mText.text = "Loading";
	}
	
	void Update () {
		if (mOffset < 10){
			timer += Time.deltaTime;
			if (timer > 0.2f){
				// Trace: mOffset goes 7, 8, 9, 10, showing "Loading" to "Loading..."; at 10 the
				// else sets it back to 6 on the next frame.
				mText.text	= loadingText.Substring(0, mOffset += 1);
				timer = 0;
				
			}
		}else{
			mOffset = 6;
		}
	}

}
