/*
 * Celebrates a new highest number tile: it plays an effect and a sound, shows the tile's sprite,
 * and hides itself two seconds later.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class HighestNum : MonoBehaviour {

	public Image numImage;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void setNumImage(int num){
		GameObject effect = GameObject.Instantiate (Resources.Load<GameObject> ("Prefabs/unclockblast"));
		effect.transform.SetParent (MainViews.Instance.effectTransform);
		effect.transform.localScale = new Vector3 (0.11952f, 0.1195201f, 0.11952f);
		effect.transform.localPosition = new Vector3 (351, -357, 0);
		// Plays the sound at the stored volume setting.
		Hellmade.Sound.EazySoundManager.PlaySound (Resources.Load<AudioClip>("Audio/unclock"), ControlsBase<UserBaseControls>.Instance.getVolume());
		Sprite sprite = Resources.Load<Sprite> ("Texture/Game/Num/ocpviocn_" + num);
		if (sprite != null) {
			numImage.sprite = sprite;
		}
		// The object must be active when this is called, and it deactivates itself after two
		// seconds.
		DOTween.Sequence ().AppendInterval (2f).AppendCallback (delegate {
			gameObject.SetActive(false);
		});
	}

}
