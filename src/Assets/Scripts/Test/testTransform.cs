using UnityEngine;

public class testTransform : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        this.transform.Rotate(0, 10 * Time.deltaTime, 0);
    }

    

    protected void OnGUI() {
        GUI.skin.label.fontSize = Screen.width / 40;

        GUILayout.Label("forward: " + this.transform.position);
        GUILayout.Label("forward: " + this.transform.forward);
        GUILayout.Label("tight: " + this.transform.right);

        GUILayout.Label("up: " + this.transform.up);
    }
}
