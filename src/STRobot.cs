/*
 * Replaces the base move routine with a scripted run around the building: one flash halfway toward
 * it, then seven firing stops at a fixed radius, after which the robot destroys itself, about 11 s
 * in all.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class STRobot : STCraft
{
    protected override IEnumerator move()
    {
        float height = 0;
        for (int i = 0; i < 8; i++)
        {
            if (i < 1)
            {
                Vector2 aim = transform.position - PlanetManager.buildingScr.transform.position;
                // Keeps half the gap between the robot and a ring R + 1.5 from the center, then
                // adds R + 1.3 back: from distance 10 with R 3 it lands at 7.05.
                aim = (aim - aim.normalized * (PlanetManager.buildingScr.GetMaxR() + 1.5f)) / 2;
                aim = (Vector2)PlanetManager.buildingScr.transform.position + aim + aim.normalized * (PlanetManager.buildingScr.GetMaxR() + 1.3f);

                DoFlash(aim);
                transform.LookAt2D(PlanetManager.buildingScr.transform);

                yield return new WaitForSeconds(0.5f);
            }
            else if (i == 1)
            {
                Vector2 aim = transform.position - PlanetManager.buildingScr.transform.position;
                aim = (Vector2)PlanetManager.buildingScr.transform.position + aim.normalized * (PlanetManager.buildingScr.GetMaxR() + 1f);

                // The magnitude of this world position, reused as the radius for every later stop.
                height = aim.magnitude;
                transform.position = aim;

                transform.LookAt2D(PlanetManager.buildingScr.transform);

                bool isBuild;
                Vector3 point = GetRayEndPoint(out isBuild, true);
                transform.position = point;
                // Pushes the hit point 1.3 units outward along its local position vector.
                transform.localPosition += transform.localPosition.normalized * 1.3f;

                DoFlash(transform.position);
                DoFire();
                sr = line.GetComponent<SpriteRenderer>();
                yield return new WaitForSeconds(0.5f + 1f);
            }
            else
            {
                // Turns the current offset from the building by (0.666 + 0.2 i) pi with a standard
                // 2D rotation, about 192 degrees at i 2.
                float rad = (0.666f + i * 0.2f) * Mathf.PI;
                float x = transform.position.x - PlanetManager.buildingScr.transform.position.x;
                float y = transform.position.y - PlanetManager.buildingScr.transform.position.y;
                Vector3 dir = new Vector3(x * Mathf.Cos(rad) - y * Mathf.Sin(rad), x * Mathf.Sin(rad) + y * Mathf.Cos(rad), 0).normalized;

                transform.position = dir * height + PlanetManager.buildingScr.transform.position;
                bool isBuild;
                Vector3 point = GetRayEndPoint(out isBuild, true);
                transform.position = point;
                transform.localPosition += transform.localPosition.normalized * 1.3f;

                DoFlash(transform.position);
                DoFire();

                transform.LookAt2D(PlanetManager.buildingScr.transform);
                yield return new WaitForSeconds(0.5f + 1f);
            }
        }

        Destroy(gameObject);
    }
}
