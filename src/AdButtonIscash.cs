using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class AdButtonIscash : MonoBehaviour
{
    Button button;

    // Use this for initialization
    void Start()
    {
        button = GetComponent<Button>();
    }

    // Update is called once per frame
    void Update()
    {
        // Polled every frame so the button follows the cash-ad flag, which the power-up ads clear.
        button.interactable = ControlsBase<UserBaseControls>.Instance.getIsCashAd();
    }
}
