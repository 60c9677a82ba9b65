using UnityEngine;
using DG.Tweening;

public class TimeDestory : MonoBehaviour {

	public float m_time;

	// Use this for initialization
	void Start () {
		// Destroys after m_time seconds counted from Start, not from creation.
		DOTween.Sequence ().AppendInterval(m_time).AppendCallback(()=>{
			// The Unity null check skips a second Destroy if the object is already gone.
			if(gameObject != null){
				Destroy (gameObject);
			}
		});
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
