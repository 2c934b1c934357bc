/*
 * Plays clips from the shared GameSoundManager on the mmp object through this object's
 * AudioSource. PlaySound replaces the clip and restarts playback. With autoPlay, a coroutine plays
 * clipsIndex every autoTime whole seconds forever, starting after one full wait.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Msound : MonoBehaviour
{
    public int clipsIndex;
    public bool autoPlay;
    public int autoTime;
    private AudioSource aus;
    private GameSoundManager gsm;
    private WaitForSeconds wfs;

    // Start is called before the first frame update
    void Start()
    {
        aus = GetComponent<AudioSource>();
        gsm = GameObject.Find("mmp").GetComponent<GameSoundManager>();
        if (autoPlay)
        {
            wfs = new WaitForSeconds(autoTime);
            StartCoroutine(AutoPlay());
        }      
    }
    
    public void PlaySound(int i)
    {
        aus.clip = gsm.clips[i];
        aus.Play();
    }

    IEnumerator AutoPlay()
    {
        while (true)
        {
            yield return wfs;
            PlaySound(clipsIndex);
        }
    }

}
