/*
 * A popup showing the coins just received as "+N". Its OK button plays a click and hides the
 * popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinsReceivedPanel : MonoBehaviour
{
    [SerializeField]
    private Text coinsText;
    [SerializeField]
    private Button okButton;

    private void Awake()
    {
        // Clears listeners added from code before wiring its own, so only this handler remains.
        okButton.onClick.RemoveAllListeners();

        okButton.onClick.AddListener(() =>
        {
            Managers.audioManager.PlayClickSound();
            Hide();
        });
    }

    public void Show(int coins)
    {
        coinsText.text = "+" + coins.ToString();
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
