/*
 * Relays calls to the first bl_GameManager found in the scene, reporting a time-out or unpausing
 * and marking play started, and can hide its own GameObject.
 */
using UnityEngine;

public class bl_AnimationCallback : MonoBehaviour
{
    public void OnTimeCompleted()
    {
        FindObjectOfType<bl_GameManager>().TimeOut();
    }

    public void Play()
    {
        bl_GameManager manager = FindObjectOfType<bl_GameManager>();
        manager.SetPause(false);
        manager.isPlaying = true;
    }

    public void ShowMainMenu()
    {
       
    }

    public void DesactiveObject()
    {
        this.gameObject.SetActive(false);
    }
}
