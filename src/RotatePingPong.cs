using UnityEngine;

/// <summary>
/// Swings the object around its y axis, Rotation degrees to each side of where it started.
/// </summary>
public class RotatePingPong : MonoBehaviour
{
    public float Rotation = 20;
    public float Speed = 5;

    private float _startAngle;
    private float _endAngle;

    // Use this for initialization
    private void Start()
    {
        Vector3 deltaV3 = transform.localEulerAngles;
        // Limits are taken once, from the local angle at Start; for y = 90 and Rotation = 20 the swing
        // runs from 70 to 110.
        _startAngle = deltaV3.y-Rotation;
        _endAngle = deltaV3.y+Rotation;
    }

    // Update is called once per frame
    private void Update()
    {
        // PingPong runs from 0 to 2 * Rotation and back, so adding _startAngle maps it onto the
        // range; Speed is in degrees per second.
        float delayAngle = Mathf.PingPong(Time.time * Speed, _endAngle - _startAngle) + _startAngle;

        // Writes local angles with x and z forced to zero.
        transform.localEulerAngles = new Vector3(0.0f, delayAngle, 0.0f);
    }
}
