/*
 * Pops a UI image in, then fades it out while it travels along an arc toward a target
 * RectTransform, and finally deactivates it. The scale-up takes about 0.2 seconds, the pause 0.5
 * seconds and the flight 2 seconds.
 */
using UnityEngine;
using System.Collections;

public class bl_FloatingImage : MonoBehaviour
{
    RectTransform m_Trans;
    RectTransform FloatTo;
    CanvasGroup Alpha;

    void Awake()
    {
        m_Trans = GetComponent<RectTransform>();
        Alpha = GetComponent<CanvasGroup>();
    }

    public void DoFloat(Vector3 pos,RectTransform reference,float value)
    {
        m_Trans.position = pos;
        FloatTo = reference;
        StartCoroutine(Do(value));
    }

    IEnumerator Do(float value)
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

        yield return new WaitForSeconds(0.5f);

        float t = 0;
        while (t < 1)
        {
            t += Time.deltaTime / 2;
            Alpha.alpha = 0.9f - t;
            // The midpoint is recomputed from the current position each frame, and value lowers
            // it, so the arc bends and shortens as the image nears the target.
            Vector3 center = (m_Trans.position + FloatTo.position) * .5f;

            // make it relative to the shape
            center -= new Vector3(0,value, 0);

            Vector3 riseRelCenter = m_Trans.position - center;
            Vector3 setRelCenter = FloatTo.position - center;

            // Slerp turns one offset from the centre into the other, so the image follows a curved
            // path rather than a straight one.
            transform.position = Vector3.Slerp(riseRelCenter, setRelCenter, t);
            transform.position += center;
            yield return new WaitForEndOfFrame();
        }
        this.gameObject.SetActive(false);
        yield break;
    }
}
