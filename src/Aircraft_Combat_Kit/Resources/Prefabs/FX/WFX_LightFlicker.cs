using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Light))]
public class WFX_LightFlicker : MonoBehaviour
{
    private float timer;
    public float time = 0.05f; //rate at which we check if our light has to be switched on/off

    private void Start()
    {
        timer = time;
        StartCoroutine("Flicker");
    }

    // Turns the light on/off
    IEnumerator Flicker()
    {
        while (true)
        {
            GetComponent<Light>().enabled = !GetComponent<Light>().enabled; //invert state
            do
            {
                timer -= Time.deltaTime;
                yield return null;
            } while (timer > 0f);
            timer = time;
        }
    }
}
