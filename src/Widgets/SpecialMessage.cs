/*
 * Shows the message at a given local position for showTime seconds, then hides it.
 * isAnimationPlaying stays true from the show until the object is disabled by any means.
 */
using System.Collections;
using UnityEngine;

public class SpecialMessage : MonoBehaviour
{
    public bool isAnimationPlaying;

    [SerializeField]
    private float showTime = 1.5f;

    public void ShowSpecialMessage(Vector3 localPosition)
    {
        isAnimationPlaying = true;
        transform.localPosition = localPosition;
        gameObject.SetActive(true);
        StartCoroutine(ShowCoroutine());
    }

    private IEnumerator ShowCoroutine()
    {
        yield return new WaitForSeconds(showTime);
        gameObject.SetActive(false);
    }

    private void OnDisable()
    {
        isAnimationPlaying = false;
    }
}
