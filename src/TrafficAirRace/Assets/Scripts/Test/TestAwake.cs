using UnityEngine;

public class TestAwake : MonoBehaviour
{
    private void Awake()
    {
        Debug.Log("Test awake");
    }
    // Start is called before the first frame update
    void Start()
    {
        Debug.Log("Test start");
    }
}
