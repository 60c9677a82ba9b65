/*
 * Each Update shows frame (int)(time × FPS) and then adds deltaTime, so at 20 FPS a time of 0.12 s
 * shows frame 2. Setting IsPlaying, true or false, restarts time at 0. Passing the last frame
 * stops play and leaves that frame shown.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows its frames on its Image one after another, once, while IsPlaying.
/// </summary>
public class UGUISpriteAnimation : MonoBehaviour
{
    public List<Sprite> SpriteFrames = new List<Sprite>();
    public float FPS = 20;

    private bool isPlaying;
    private float time;

    public bool IsPlaying
    {
        get { return isPlaying; }
        set
        {
            isPlaying = value;
            time = 0;
        }
    }

    void Update()
    {
        if (!isPlaying)
        {
            return;
        }
        int frame = (int)(time * FPS);
        if (frame >= SpriteFrames.Count)
        {
            isPlaying = false;
            return;
        }
        GetComponent<Image>().sprite = SpriteFrames[frame];
        time += Time.deltaTime;
    }
}
