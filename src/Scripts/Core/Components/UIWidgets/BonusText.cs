/*
 * Shows a bonus string that rises riseDistance units over showTime seconds and then hides.
 * OnDisable puts the text back at its start position and clears isAnimationPlaying. This happens
 * on the normal hide and also when the object is deactivated mid-animation, which stops the
 * coroutine.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class BonusText : MonoBehaviour
{
    public bool isAnimationPlaying;

    [SerializeField]
    private float showTime = 1f;
    [SerializeField]
    private float riseDistance = 50f;

    private Text text;
    private Vector3 startPosition;

    private void Awake()
    {
        text = GetComponent<Text>();
        // The start position is captured once, so every run begins from the position the text had
        // at Awake.
        startPosition = transform.localPosition;
    }

    public void ShowBonus(string bonus)
    {
        isAnimationPlaying = true;
        gameObject.SetActive(true);
        text.text = bonus;
        StartCoroutine(ShowCoroutine());
    }

    private IEnumerator ShowCoroutine()
    {
        float time = 0f;

        while (time < showTime)
        {
            time += Time.deltaTime;
            // Clamp01 caps the rise at riseDistance even when the last frame overshoots showTime.
            transform.localPosition = startPosition + Vector3.up * riseDistance * Mathf.Clamp01(time / showTime);
            yield return null;
        }

        gameObject.SetActive(false);
    }

    private void OnDisable()
    {
        transform.localPosition = startPosition;
        isAnimationPlaying = false;
    }
}
