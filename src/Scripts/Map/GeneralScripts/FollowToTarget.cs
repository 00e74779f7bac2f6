/*
 * Each frame, copies the target's position on the enabled axes, keeps its own coordinate on the
 * others, and then adds offset. The target comes from the Inspector or, if that is empty, from the
 * first object found with targetTag at Start.
 */
using UnityEngine;

public class FollowToTarget : MonoBehaviour 
{
    public string targetTag;
    public GameObject target;
    public bool X = true;
    public bool Y = true;
    public bool Z = true;
    public Vector3 offset = new Vector3(0, 0, 0);

    void Start()
    {
        if (target == null)
        {
            target = GameObject.FindGameObjectWithTag(targetTag);
        }
    }

    void Update()
    {
        if (target != null)
        {
            float x = X ? target.transform.position.x : transform.position.x;
            float y = Y ? target.transform.position.y : transform.position.y;
            float z = Z ? target.transform.position.z : transform.position.z;
            transform.position = new Vector3(x, y, z) + offset;
        }
    }

}
