// Stand-in for the NGUI widgets the game's scripts use (UILabel, UISprite, UITweener). Not NGUI's
// code: a label holds its text, a sprite its fill, and a tweener runs its factor from 0 to 1.
using UnityEngine;

public class UILabel : MonoBehaviour {
	public string text = "";
}

public class UISprite : MonoBehaviour {
	public float fillAmount = 1.0f;
}

public class UITweener : MonoBehaviour {
	public float duration = 1.0f;
	public float tweenFactor;

	bool playing;

	public void ResetToBeginning() {
		tweenFactor = 0.0f;
	}

	public void PlayForward() {
		playing = true;
	}

	void Update() {
		if (!playing) return;
		tweenFactor = Mathf.Lerp(0.0f, 1.0f, tweenFactor + Time.deltaTime / duration);
		playing = tweenFactor < 1.0f;
	}
}
