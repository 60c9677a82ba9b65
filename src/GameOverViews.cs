using UnityEngine;
using UnityEngine.UI;

public class GameOverViews : MonoBehaviour {

	public Text diamondText;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Revive cost grows by 5 per previous revive: 0 revives show 5, 2 revives show 15.
	/// </summary>
	public void Refresh(){
		diamondText.text = ((ControlsBase<UserBaseControls>.Instance.getReviveTime() + 1) * 5) +" Revive?";
	}
}
