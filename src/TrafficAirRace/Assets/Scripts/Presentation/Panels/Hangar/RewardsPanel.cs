/*
 * Shows a score and a coin count passed to Show. The close button plays a click and hides the
 * panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardsPanel : MonoBehaviour
{
    [SerializeField]
    private Text scoreText;
    [SerializeField]
    private Text coinsText;
    [SerializeField]
    private Button closeButton;

    private void Awake()
    {
        closeButton.onClick.RemoveAllListeners();

        closeButton.onClick.AddListener(() =>
        {
            Managers.audioManager.PlayClickSound();
            Hide();
        });
    }

    public void Show(int score, int coins)
    {
        // Both values are shown as plain numbers, unlike the "+N" format of the coins-received
        // popup.
        scoreText.text = score.ToString();
        coinsText.text = coins.ToString();
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
