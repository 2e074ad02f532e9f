/*
 * Shows the studio image for one and a half seconds, fades it out over half a second, hides it,
 * then loads the lobby scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine.UI;

public class bl_IntroManager : MonoBehaviour
{
    [SerializeField]
    Image Image_studio = null;

    // Use this for initialization
    void Start()
    {
        Application.targetFrameRate = 50;
        StartCoroutine(IntroGame());
    }

    IEnumerator IntroGame()
    {
        Image_studio.gameObject.SetActive(true);

        yield return new WaitForSeconds(1.5f);

        Image_studio.DOFade(0.0f, 0.5f);


        // This wait matches the fade length, so the image is hidden only after it is fully
        // transparent.
        yield return new WaitForSeconds(0.5f);


        Image_studio.gameObject.SetActive(false);
        

        SceneManager.LoadScene(StringData.SceneLobby);


    }

}
