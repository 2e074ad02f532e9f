/*
 * Shows text at a point, scales it up, holds it for a second, then fades it while easing it toward
 * a target RectTransform and deactivates it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class bl_FloatingText : MonoBehaviour
{
    Text m_Text;
    RectTransform m_Trans;
    RectTransform FloatTo;
    CanvasGroup Alpha;

    void Awake()
    {
        m_Text = GetComponent<Text>();
        m_Trans = GetComponent<RectTransform>();
        Alpha = GetComponent<CanvasGroup>();
    }

    public void DoFloat(string t,Vector3 pos,RectTransform reference)
    {
        m_Trans.position = pos;
        FloatTo = reference;
        m_Text.text = t;
        StartCoroutine(Do());
    }

    IEnumerator Do()
    {
        m_Trans.localScale = Vector3.zero;
        Alpha.alpha = 1;
        float v = 0;
        while (v < 1)
        {
            v += Time.deltaTime * 5f;
            m_Trans.localScale = new Vector3(v, v, v);
            yield return null;
        }

        yield return new WaitForSeconds(1f);

        float t = 0;
        while (t < 1)
        {
            t += Time.deltaTime / 2;
            Alpha.alpha = 0.9f - t;
            // Lerp starts from the current position each frame with a growing t, so the text
            // closes in faster over time; once t passes 1, Lerp clamps it and the text lands on
            // the target.
            m_Trans.position = Vector3.Lerp(m_Trans.position, FloatTo.position, t);
            yield return new WaitForEndOfFrame();
        }
        this.gameObject.SetActive(false);
        yield break;
    }
}
