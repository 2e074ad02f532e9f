/*
 * Every 0.1 seconds lowers the image's alpha by 0.1 from 0.6, recolouring it black, and hides its
 * GameObject once the alpha reaches zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class bl_FadeOut : MonoBehaviour
{
    public Image fade;

    float time;
    float fades = 0.6f;
    private void Update()
    {
        time += Time.deltaTime;
        if (fades > 0 && time >= 0.1f)
        {
            fades -= 0.1f;
            fade.color = new Color(0, 0, 0, fades);
            time = 0;
        }
        else if(fades <= 0)
        {
            time = 0;
            fade.gameObject.SetActive(false);
        }
    }
}
