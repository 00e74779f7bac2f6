using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TestloopSound : MonoBehaviour
{
    private AudioSource kek;
    public AudioClip hammer;
    public AudioClip drill1;
    public AudioClip drill2;
    
    // Start is called before the first frame update
    void Start()
    {
        kek = GetComponent<AudioSource>();
        StartCoroutine(audioCoroutine());
    }

    private IEnumerator audioCoroutine() {
        while (true) {
            kek.PlayOneShot(hammer);
            kek.PlayOneShot(drill1);
            yield return new WaitForSeconds(0.4f);
            kek.PlayOneShot(hammer);
            yield return new WaitForSeconds(0.4f);
            kek.PlayOneShot(hammer);
            kek.PlayOneShot(drill2);
            yield return new WaitForSeconds(3f);
        }
    }
}
