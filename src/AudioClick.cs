/*
 * Plays a click sound whenever this GameObject's Button is clicked, at the volume held by the
 * UserBaseControls singleton.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Events;

public class AudioClick : MonoBehaviour {
    private Button button;
    private static UnityEngine.Events.UnityAction bn;
    // Use this for initialization
    void Start () {
        button = GetComponent<Button>();
        button.onClick.AddListener(() => 
        {
          // The clip is loaded and the volume read on every click, so volume changes apply to
          // later clicks.
          Hellmade.Sound.EazySoundManager.PlaySound(Resources.Load<AudioClip>("Audio/click"), ControlsBase<UserBaseControls>.Instance.getVolume());
        });
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
