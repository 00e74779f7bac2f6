/*
 * Closes a rate prompt on either answer; yes also stores RatePressed = 1 and opens the store app.
 */
using UnityEngine;

public class RateWindow : MonoBehaviour
{

    public void YesButton()
    {
        PlayerPrefs.SetInt("RatePressed",1);
        Application.OpenURL("market://details?id=com.example.app"); 
        gameObject.SetActive(false);
    }
    
    public void NoButton()
    {
        gameObject.SetActive(false); 
    }
}
