/*
 * Fills the hangar's jet info card from a Jets value, caller-formatted speed strings and two
 * ability flags. UpdateInfo picks one of two name layouts, depending on whether the jet has a NATO
 * name. It then tints the loop and flares icons with the have or don't-have colour.
 */
using UnityEngine;
using UnityEngine.UI;

public class JetInfoHangarUIWidget : MonoBehaviour
{
    [SerializeField]
    private Text bigName;
    [SerializeField]
    private Text smallName;
    [SerializeField]
    private Text natoName;
    [SerializeField]
    private Text maxSpeedText;
    [SerializeField]
    private Image loopImage;
    [SerializeField]
    private Image flaresImage;
    [SerializeField] 
    private Color haveAbilityColor = Color.white;
    [SerializeField] 
    private Color dontHaveAbilityColor = new Color(0.5f, 0.5f, 0.5f, 0.5f);
    [SerializeField]
    private Color bonusSpeedColor;

    public void UpdateInfo(Jets jet, string maxSpeed, string bonusSpeed, bool haveLoop, bool haveFlares)
    {
        // With an empty NATO name, only the large name label shows. Otherwise the small name label
        // and the NATO label show together.
        if (string.IsNullOrEmpty(jet.GetNatoName()))
        {
            bigName.gameObject.SetActive(true);
            smallName.gameObject.SetActive(false);
            natoName.gameObject.SetActive(false);
            
            bigName.text = jet.GetName();
            maxSpeedText.text = FormatSpeed(maxSpeed, bonusSpeed); 
        }
        else
        {
            bigName.gameObject.SetActive(false);
            smallName.gameObject.SetActive(true);
            natoName.gameObject.SetActive(true);
            
            smallName.text = jet.GetName(); 
            natoName.text = FormatNatoName(jet.GetNatoName());
            maxSpeedText.text = FormatSpeed(maxSpeed, bonusSpeed); 
        }

        if (haveLoop)
        {
            loopImage.color = haveAbilityColor; 
        }
        else
        {
            loopImage.color = dontHaveAbilityColor;
        }
        
        if (haveFlares)
        {
            flaresImage.color = haveAbilityColor; 
        }
        else
        {
            flaresImage.color = dontHaveAbilityColor;
        }
    }

    private string FormatNatoName(string name) 
    {
        return "NATO: " + name; 
    }

    private string FormatSpeed(string maxSpeed, string bonusSpeed) 
    {
        // With maxSpeed "900" and bonusSpeed "50", this gives "Max speed: 900", then " + 50"
        // inside a colour tag, then km/h. An empty bonus gives "Max speed: 900 km/h". The tag
        // needs rich text enabled to render.
        return "Max speed: " + maxSpeed + (string.IsNullOrEmpty(bonusSpeed)?" km/h": (" <color=#" + ColorUtility.ToHtmlStringRGBA(bonusSpeedColor) + "> + " + bonusSpeed + "</color>  km/h"));
    }
    
}
