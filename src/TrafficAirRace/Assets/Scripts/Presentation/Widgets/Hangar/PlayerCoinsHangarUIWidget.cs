/*
 * Shows the player's coin count, abbreviated above one million.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerCoinsHangarUIWidget : MonoBehaviour
{
    [SerializeField]
    private Text coinsText;
    
    public void UpdateCoins(int coins)
    {
        string text;
        if (coins > 1000000)
        {
            // Integer division truncates, so 1,234,567 shows as 1234K; exactly 1,000,000 is shown
            // in full.
            text = (coins / 1000).ToString() + "K"; 
        }
        else
        {
            text = (coins).ToString(); 
        }
        coinsText.text = text; 
    }
}
