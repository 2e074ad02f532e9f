/*
 * When the home button is clicked, both reward objects' Animators are switched on with IsClick set
 * and the tap sound is played when OptionAudio is false. Half a second later the lobby scene
 * loads.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
public class bl_RewardEndManager : MonoBehaviour
{
    [SerializeField]
    private AudioSource tapSoundSource;
    [SerializeField]
    private GameObject rewardObj1;
    [SerializeField]
    private GameObject rewardObj2;

    private Action InterstitialFinish;

    void Start()
    {
    }

    void Update()
    {
    }

    /// <summary>
    /// Call When click GoHomeButton
    /// </summary>
    public void OnClick_BtnGoHome()
    {
        // Each click starts its own coroutine, so repeated clicks within the half second each load
        // the lobby.
        StartCoroutine(PlayRewardAnimation());
    }

    IEnumerator PlayRewardAnimation()
    {
        // Both reward objects need an Animator; otherwise GetComponent returns null and the
        // enabled assignment throws.
        Animator animatorRewardObj1 = rewardObj1.GetComponent<Animator>();
        animatorRewardObj1.enabled = true;
        animatorRewardObj1.SetBool("IsClick", true);
        Animator animatorRewardObj2 = rewardObj2.GetComponent<Animator>();
        animatorRewardObj2.enabled = true;
        animatorRewardObj2.SetBool("IsClick", true);
        RunTapSound();

        // This is scaled time, so if Time.timeScale is zero the wait never ends and the lobby
        // never loads.
        yield return new WaitForSeconds(0.5f);
        SceneManager.LoadScene(StringData.SceneLobby);
    }

    void RunTapSound()
    {
        if (!GamePlayer.Instance().OptionAudio)
        {
            tapSoundSource.Play();
        }
    }
}
