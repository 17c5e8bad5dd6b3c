/*
 * Orbits the parent planet clockwise at a fixed height above its radius, starting at a random
 * phase, and always faces it.
 */
using UnityEngine;

public class aritificialSatellite : MonoBehaviour
{
    protected Planet parentPlanet;
    protected float delta;
    protected float height = 0.5f;
    protected float speed = 1f;

    void Awake()
    {
        delta = Random.value * 100f;
    }
    protected virtual void Start()
    {
        parentPlanet = transform.parent.gameObject.GetComponent<Planet>();
        // Calling Update once here places the satellite before its first frame.
        Update();
    }
    protected virtual float GetR()
    {
        return parentPlanet.R + height;
    }
    protected virtual void Update()
    {
        float R = GetR();
        // Time is negated, so the orbit runs clockwise. delta gives each satellite a random phase
        // between 0 and 100.
        transform.localPosition=new Vector2(R*Mathf.Cos((-Time.time+delta)*speed), R*Mathf.Sin((-Time.time+delta) * speed));
        TransformExtend.LookAt2D(transform, parentPlanet.transform);
    }
}
