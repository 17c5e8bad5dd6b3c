/*
 * Steers a bullet toward its Aim at 4 units per second and removes it once the target is gone. On
 * touching a collider that carries an AirCraft, it sends that object BeDestroy and destroys
 * itself.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    public GameObject Aim;
    const float speed = 4;

    void Update()
    {
        if (Aim == null)
        {
            Destroy(gameObject);
            return;
        }
        transform.LookAt2D(Aim.transform);
        Vector3 way = Aim.transform.position - transform.position;
        transform.position += way.normalized * Mathf.Min(speed * Time.deltaTime, way.magnitude);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.GetComponent<AirCraft>() != null)
        {
            collision.SendMessage("BeDestroy", SendMessageOptions.DontRequireReceiver);
            Destroy(gameObject);
        }
    }
}
