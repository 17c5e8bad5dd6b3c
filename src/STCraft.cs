/*
 * Runs a beam craft. On Start it jumps to half a unit beyond GetMaxR from the building planet,
 * along its current bearing, and faces the centre. It then fires three beams one second apart and
 * removes itself. Each beam walks from the craft toward the centre to the first opaque pixel and
 * stretches and fades the line sprite over that length. When the beam struck built ground, it
 * fills a circle there, shows sand and pays coins.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 光束飞船: 闪现到星球外, 向星球中心发射光束建造星球
/// </summary>
public class STCraft : MonoBehaviour
{
    protected GameObject line;
    protected SpriteRenderer sr;

    void Start()
    {
        line = transform.Find("line").gameObject;
        sr = line.GetComponent<SpriteRenderer>();
        StartCoroutine(move());
    }

    protected virtual IEnumerator move()
    {
        Vector2 center = PlanetManager.buildingScr.transform.position;
        DoFlash(center + ((Vector2)transform.position - center).normalized * (PlanetManager.buildingScr.GetMaxR() + 0.5f));
        transform.LookAt2D(PlanetManager.buildingScr.transform);
        for (int i = 0; i < 3; i++)
        {
            DoFire();
            yield return new WaitForSeconds(1);
        }
        Destroy(gameObject);
    }

    protected void DoFlash(Vector2 aim)
    {
        AirCraft.ShowFx(AirCraftManager.GetFlashFx(), transform.position);
        transform.position = aim;
        AirCraft.ShowFx(AirCraftManager.GetFlashFx(), transform.position);
    }

    /// <summary>
    /// 从飞船向星球中心逐像素前进, 找到第一个已建造的像素; isOutside时返回它之前的空像素
    /// </summary>
    protected Vector2 GetRayEndPoint(out bool isBuild, bool isOutside)
    {
        Planet planet = PlanetManager.buildingScr;
        Vector2 center = planet.transform.position;
        Vector2 pos = transform.position;
        // The step is one texture pixel in world units: at 100 pixels per unit it is 0.01, so a
        // craft 3 units out tests about 301 points.
        float step = 1 / planet.transform.Find("Planet").GetComponent<SpriteRenderer>().sprite.pixelsPerUnit;
        Vector2 dir = (center - pos).normalized * step;
        Vector2 last = pos;
        for (int i = (int)(Vector2.Distance(pos, center) / step); i >= 0; i--)
        {
            if (!planet.IsPosAlpa0(pos))
            {
                isBuild = true;
                // If the very first point is already opaque, last still equals pos, so both modes
                // return that point.
                return isOutside ? last : pos;
            }
            last = pos;
            pos += dir;
        }
        isBuild = false;
        // A ray that meets nothing ends at the centre with isBuild false, so DoFire draws the beam
        // to the centre and builds nothing.
        return center;
    }

    protected void DoFire()
    {
        bool isBuild;
        Vector2 end = GetRayEndPoint(out isBuild, false);
        float length = Vector2.Distance(transform.position, end);
        line.SetActive(true);
        line.transform.position = ((Vector2)transform.position + end) / 2;
        line.transform.rotation = transform.GetLookAt2D(end);
        line.transform.localScale = new Vector3(length, 1, 1);
        sr.color = Color.white;
        sr.DOFade(0, 0.5f).OnComplete(() => line.SetActive(false));
        if (isBuild)
        {
            PlanetManager.buildingScr.FillCircle(AirCraftManager.craftStandardCreatSize, end);
            AirCraft.ShowFx(AirCraftManager.GetSandFx(), end);
            // The integer Random.Range excludes its upper bound, so the payout is 1 to 7 times
            // coinRate.
            DataManager.AddMoney(Random.Range(1, 8) * AirCraftManager.coinRate);
        }
    }
}
