/*
 * Repeats a sound pattern on the attached AudioSource: hammer with drill1, hammer 0.4 s later,
 * hammer with drill2 after another 0.4 s, then a 3 s pause, a 3.8 s cycle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TestloopSound : MonoBehaviour
{
    private AudioSource audioSource;
    public AudioClip hammer;
    public AudioClip drill1;
    public AudioClip drill2;
    
    // Start is called before the first frame update
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        StartCoroutine(audioCoroutine());
    }

    /// <summary>
    /// Loops until the object is deactivated or destroyed. PlayOneShot lets clips started together
    /// overlap rather than replace each other.
    /// </summary>
    private IEnumerator audioCoroutine() {
        while (true) {
            audioSource.PlayOneShot(hammer);
            audioSource.PlayOneShot(drill1);
            yield return new WaitForSeconds(0.4f);
            audioSource.PlayOneShot(hammer);
            yield return new WaitForSeconds(0.4f);
            audioSource.PlayOneShot(hammer);
            audioSource.PlayOneShot(drill2);
            yield return new WaitForSeconds(3f);
        }
    }
}
