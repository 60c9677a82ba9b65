/*
 * Plays the one-time tutorial. Tapping sends addItem to a spot, sets mergeItem to tile 2, slides
 * the two merge items into it and shows tile 3, then switches to the main game after one second.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GuildViews : MonoBehaviour {

	public Transform addItem, mergeItemOne, mergeItemTwo, mergeItem;
	public GameObject muzhiGameObject;
	public GameObject mainGameObject;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// The pointer hint is hidden at once. The nested tweens take about 0.3 s, which finishes
	/// within the one-second Invoke.
	/// </summary>
	public void Click(){
		muzhiGameObject.SetActive (false);
		addItem.DOLocalMove (new Vector3(-18, 248,0), 0.2f).OnComplete (delegate {
			addItem.gameObject.SetActive(false);
			SetNumSprite(mergeItem, 2);
			mergeItemOne.DOLocalMove(mergeItem.localPosition, 0.1f).OnComplete (delegate {
				mergeItemOne.gameObject.SetActive(false);
			});
			mergeItemTwo.DOLocalMove(mergeItem.localPosition, 0.1f).OnComplete (delegate {
				mergeItemTwo.gameObject.SetActive(false);
				// Tile 3 is set only after the second item arrives, so the merged result appears
				// last.
				SetNumSprite(mergeItem, 3);	
			});
		});
		Invoke ("PlayGame", 1f);

	}

	/// <summary>
	/// The transform must carry an Image. If no sprite exists for num, the old sprite stays.
	/// </summary>
	public void SetNumSprite(Transform mtransform, int num){
		Sprite sprite = Resources.Load<Sprite> ("Texture/Game/Num/ocpviocn_" + num);
		if (sprite != null) {
			mtransform.GetComponent<Image>().sprite = sprite;
		}
	}

	/// <summary>
	/// Shows the main game, builds its starting list, and saves the game state.
	/// </summary>
	public void PlayGame(){
		mainGameObject.SetActive (true);
		gameObject.SetActive (false);
		MainViews.Instance.InitReadyList ();
		Util.Singleton<SaveDataControls>.Instance.SaveGameInfo ();
	}
}
