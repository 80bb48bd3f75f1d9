// Stand-in for the follow-camera script of the engine's standard assets, written from its callers
// (MenuScript, MenuToMap, PlayerScript): after the frame's updates it moves its camera behind the
// target at the distance and height, easing height and heading by the dampings, and looks at it.
using UnityEngine;

public class SmoothFollow : MonoBehaviour
{
    public Transform target;
    public float distance = 3.5f;
    public float height = 1.2f;
    public float heightDamping = 3;
    public float rotationDamping = 3;

    public virtual void LateUpdate()
    {
        if (!target) return;
        float heading = Mathf.LerpAngle(transform.eulerAngles.y, target.eulerAngles.y, rotationDamping * Time.deltaTime);
        float y = Mathf.Lerp(transform.position.y, target.position.y + height, heightDamping * Time.deltaTime);
        Vector3 pos = target.position - Quaternion.Euler(0, heading, 0) * Vector3.forward * distance;
        pos.y = y;
        transform.position = pos;
        transform.LookAt(target);
    }
}
