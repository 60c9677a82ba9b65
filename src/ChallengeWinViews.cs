/*
 * Shows the reward popup after a challenge win and pays diamonds once, either directly at reward
 * number × 2 or after a rewarded ad at × 4. The isreceived flag blocks a second payout until the
 * popup closes. Call RefreshView before showing the popup so the label and the flag are reset.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ChallengeWinViews : MonoBehaviour {

	public Text num;
	private bool isreceived;
	// Use this for initialization
	void Start () {
	}
	
	public void RefreshView(){
		// For example, a reward number of 3 displays "X6".
		num.text = "X" + ControlsBase<UserBaseControls>.Instance.getChallengeRewardNum() * 2;
		isreceived = false;
	}

	// Update is called once per frame
	void Update () {

	}

	public void ReceiveBtn(){
		if(isreceived){
			return;
		}
		// The flag is set before the payout, and the delayed callback clears it only after the
		// popup has been hidden and the challenge view shown.
		isreceived = true;
		GameObject diamondEffect = GameObject.Instantiate (Resources.Load<GameObject> ("Prefabs/diamondAnimation"));
		diamondEffect.transform.SetParent (MainViews.Instance.effectTransform);
		diamondEffect.transform.localScale = new Vector3 (1f, 1, 1);
		diamondEffect.transform.localPosition = new Vector3 (0, 45, 0);
		// Diamonds are added at once; the refresh of the main view waits one second for the
		// animation.
		ControlsBase<UserBaseControls>.Instance.addDiamond(ControlsBase<UserBaseControls>.Instance.getChallengeRewardNum() * 2);
		MainViews.Instance.StopPropTip (false);
		DOTween.Sequence ().AppendInterval (1f).AppendCallback (delegate {
			MainViews.Instance.RefreshView ();
			isreceived = false;
			MainViews.Instance.ShowChallengeViews();
			gameObject.SetActive(false);
		});
		// Reports a usage event to the Android side.
		ControlsBase<AndroidControl>.Instance.CallAndroidUseToolsFunc ("UseTools", "正常-挑战钻石领取");
	}

	public void DoubleBtn(){
		if(isreceived){
			return;
		}
		// The flag is set only inside the ad callback, and the diamonds paid are reward number ×
		// 4. For example, a reward number of 2 pays 8.
		ControlsBase<AdControl>.Instance.ShowRwAd ("1", delegate {
			isreceived = true;
			MainViews.Instance.StopPropTip (false);
			GameObject diamondEffect = GameObject.Instantiate (Resources.Load<GameObject> ("Prefabs/diamondAnimation"));
			diamondEffect.transform.SetParent (MainViews.Instance.effectTransform);
			diamondEffect.transform.localScale = new Vector3 (1f, 1, 1);
			diamondEffect.transform.localPosition = new Vector3 (0, 45, 0);
			ControlsBase<UserBaseControls>.Instance.addDiamond(ControlsBase<UserBaseControls>.Instance.getChallengeRewardNum() * 4);
			DOTween.Sequence ().AppendInterval (1f).AppendCallback (delegate {
				MainViews.Instance.RefreshView ();
			});
			// The popup closes 0.2 s after the one-second refresh, and the guard is cleared last.
			DOTween.Sequence ().AppendInterval (1.2f).AppendCallback (delegate {
				gameObject.SetActive(false);
				MainViews.Instance.ShowChallengeViews();
				isreceived = false;
			});
			ControlsBase<AndroidControl>.Instance.CallAndroidUseToolsFunc ("UseTools", "激励-挑战双倍钻石");
		}, delegate {

		}, () => {

		});
	}
}
