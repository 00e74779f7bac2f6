using UnityEngine;

public class TestInstance : MonoBehaviour
{
    public GameObject testAwake;

    // Start is called before the first frame update
    public void Start()
    {
        Instantiate(testAwake);
        Debug.Log("OK");
    }
}
