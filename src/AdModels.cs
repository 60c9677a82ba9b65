/*
 * Keeps two flags, IsLoad and IsShow, as plain get/set properties over private fields that start
 * false.
 */
using UnityEngine;
using DG.Tweening;

public class AdModels : MonoBehaviour {

    private bool m_IsLoad;
    private bool m_IsShow;

    public bool IsLoad {
        get {
            return m_IsLoad;
        }
        set {
            m_IsLoad = value;
        }
    }
    public bool IsShow {
        get {
            return m_IsShow;
        }
        set {
            m_IsShow = value;
        }
    }

}
