using UnityEngine;
using DG.Tweening;

public class ButtonClick : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void OnDown(){
        // Shrinks to 88 percent over 0.1 seconds for press feedback; OnUp tweens back to full
        // size.
        this.transform.DOScale(new Vector3(0.88f, 0.88f, 0.88f), 0.1f);
	}

	public void OnUp(){
		this.transform.DOScale(new Vector3(1f, 1f, 1f), 0.1f);
	}
}
