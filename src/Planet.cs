/*
 * Runs planets that are built up by painting. Planet keeps a CPU copy of an alpha mask that
 * FillCircle paints and Update uploads to the material's _Mask texture. Crafts that touch opaque
 * pixels stamp new discs, and the player drags through StandardPoint markers to close a polygon
 * around the centre. The CheckFinish coroutine samples a ring at maxR or the closed polygon's
 * edges; once at most one sample is transparent, FillAllAnimation fills the rest and levels up.
 * Planet3 instead grows a shader value from how many units it owns against how many it needs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class Planet : MonoBehaviour
{
    protected Texture2D texture;
    Sprite spr;
    /// <summary>
    /// Row-major mask copy, indexed y * textureWidth + x; FillCircle writes here and raises
    /// IsneedUpdata for the next upload.
    /// </summary>
    Color[] textureColors;
    int textureWidth;
    int textureHeight;

    public bool isFinish = false;

    float lastASS = 0;
    CircleCollider2D cc2d;
    Material mat;
    /// <summary>
    /// Dirty flag, so SetPixels and Apply run at most once per frame and only after a change.
    /// </summary>
    bool IsneedUpdata;

    /// <summary>
    /// Start divides this by the sprite's pixels per unit. A value set by SetMaxR before Start is
    /// rescaled, one set after is not.
    /// </summary>
    float maxR = 1.77f;
    public float R = 0.1f;

    GameObject[] standardPoints;

    /// <summary>
    /// Indices into standardPoints in link order; on closing, the first index is appended again at
    /// the end.
    /// </summary>
    List<int> standardPointsQuene = new List<int>();

    /// <summary>
    /// Latest transparent sample tracked by CheckFinish, or zero when none is tracked.
    /// </summary>
    [HideInInspector] public Vector2 finalAim = Vector2.zero;
    LineRenderer standardPointLine;
    bool standardPointEnter;
    /// <summary>
    /// Set once the polygon closes around the centre; it freezes the line and switches CheckFinish
    /// to edge sampling.
    /// </summary>
    bool standardPointFinish;

    #region Interface
    public Texture2D GetTexture()
    {
        return texture;
    }

    public float GetMaxR()
    {
        return maxR;
    }

    public void SetMaxR(int num)
    {
        maxR = num;
    }
    #endregion

    #region Main Function
    // Use this for initialization
    void Start()
    {
        #region Get Component
        // The collider is destroyed at the end of FillAllAnimation, which ends further
        // OnTriggerStay2D painting.
        cc2d = gameObject.AddComponent<CircleCollider2D>();
        cc2d.isTrigger = true;

        SpriteRenderer sr = transform.Find("Planet").GetComponent<SpriteRenderer>();
        mat = sr.material;
        spr = sr.sprite;
        #endregion

        #region Generate Planet Textur
        // The mask is one pixel smaller than the sprite texture each way.
        textureWidth = spr.texture.width - 1;
        textureHeight = spr.texture.height - 1;

        maxR = maxR / spr.pixelsPerUnit;

        cc2d.radius = maxR;
        texture = new Texture2D(textureWidth, textureHeight, TextureFormat.Alpha8, true);
        textureColors = new Color[textureWidth * textureHeight];
        for (int i = 0; i < textureColors.Length; i++)
        {
            textureColors[i] = Color.clear;
        }

        // Seeds a 25-pixel-wide disc at the centre so crafts have something opaque to hit.
        FillCircle(25, transform.position);

        IsneedUpdata = true;
        UpdateTextureColors();

        mat.SetTexture("_Mask", texture);
        // CheckFinish and the markers use the texture and maxR set above, so they start last.
        StartCoroutine(CheckFinish());
        CreatStandardPoint();
        #endregion
    }

    #region Fill Circle
    /// <summary>
    /// Paints a filled disc Rx2 pixels across. Center is a world point, taken into mask pixels by
    /// undoing the planet's position and rotation, scaling by pixels per unit and adding the pivot.
    /// </summary>
    public void FillCircle(int Rx2, Vector2 Center)
    {
        Center = rotate(Center - (Vector2)transform.position);

        Vector2 cPos = (Center) * spr.pixelsPerUnit + spr.pivot;
        int centerX = (int)cPos.x;
        int centerY = (int)cPos.y;

        // Discs 2 or more pixels wide shift right by 0, 1 or 2 random pixels.
        int rndX = Rx2 / 2 == 0 ? 0 : UnityEngine.Random.Range(0, 3);
        for (int i = 0; i <= Rx2; i++)
        {
            int X = centerX + Rx2 / 2 - i + rndX;
            if (X < 0) continue;
            if (X >= textureWidth) continue;
            // Top row of this column: (i / Rx2 - 0.5) * 2 runs from -1 to 1 across the disc and
            // sin(acos(t)) gives the half chord. For Rx2 = 25, i = 12: t = -0.04, half chord about
            // 12.49, so with centerY = 100 rows 88 to 112 are filled.
            int Rx = (int)(Mathf.Sin(Mathf.Acos((i / (float)Rx2 - 0.5f) * 2)) * Rx2 / 2 + centerY);
            for (int j = -Rx + 2 * centerY; j <= Rx; j++)
            {
                // Rows below the texture are skipped; a row above it ends the column, since j only
                // grows.
                if (j < 0) continue;
                if (j >= textureHeight) break;
                textureColors[textureWidth * j + X] = Color.white;
                IsneedUpdata = true;
            }
        }
    }
    #endregion

    private void Update()
    {
        if (!isFinish)
        {
            // The angle comes from Time.time, not accumulation: 2 degrees per second since start,
            // until the finish callback sets isFinish.
            transform.rotation = Quaternion.Euler(Vector3.forward * Time.time * 2f);
        }

        UpdateTextureColors();

        // Only the first touch's Moved phase drags the line end; pressing and releasing come from
        // StandardPoint's mouse events.
        if (Input.touchCount > 0)
        {
            Touch t = Input.touches[0];
            if (t.phase == TouchPhase.Moved)
            {
                StandardPointLineFollowFinger(t.position);
            }
        }
    }
    #endregion

    void UpdateTextureColors()
    {
        if (IsneedUpdata)
        {
            texture.SetPixels(textureColors);
            texture.Apply();
            IsneedUpdata = false;
        }
    }

    #region 碰撞检测与图片改变
    /// <summary>
    /// For each overlapping craft whose centre sample lies on an opaque pixel: stamp a disc of its
    /// PixelSize there, snap it onto that point keeping its z, send BuildPlanet, and pay 1 to 7
    /// times coinRate.
    /// </summary>
    protected virtual void OnTriggerStay2D(Collider2D collision)
    {
        List<Vector2> pos;
        if (CheckBombCenter(out pos, collision.gameObject, true))
        {
            FillCircle(collision.gameObject.GetComponent<AirCraft>().PixelSize, pos[0]);
            collision.transform.position = (Vector3)pos[0] + Vector3.forward * collision.transform.position.z;
            collision.SendMessage("BuildPlanet", SendMessageOptions.DontRequireReceiver);
            DataManager.AddMoney(UnityEngine.Random.Range(1, 8) * AirCraftManager.coinRate);
        }
    }

    #region 碰撞点检测
    /// <summary>
    /// Center gets at most one point, the first sample from the child ColliderObj (GetPostions, or
    /// GetCenterPostions with isCraftCenter) lying on an opaque pixel. Objects without that child
    /// never match.
    /// </summary>
    protected bool CheckBombCenter(out List<Vector2> Center, GameObject go, bool isCraftCenter = false)
    {
        Center = new List<Vector2>();

        ColliderObj co2d = go.transform.Find("ColliderObj")?.GetComponent<ColliderObj>();
        if (co2d == null) return false;
        co2d.UpdateInfo();

        if (!isCraftCenter)
        {
            List<Vector2> tempAll = co2d.GetPostions(spr.pixelsPerUnit);

            for (int i = 0; i < tempAll.Count; i++)
            {
                if (!IsPxAlpha0(texture, tempAll[i]))
                {
                    Center.Add(tempAll[i]);
                    return true;
                }
            }
            return false;
        }

        bool temp = false;
        List<Vector2> tempCenter = co2d.GetCenterPostions(spr.pixelsPerUnit);
        for (int i = 0; i < tempCenter.Count; i++)
        {
            if (temp || !IsPxAlpha0(texture, tempCenter[i]))
            {
                temp = true;
                Center.Add(tempCenter[i]);
                // A small red cross at the hit, visible in the Scene view.
                Debug.DrawLine(tempCenter[i], tempCenter[i] + Vector2.left * 0.1f, Color.red);
                Debug.DrawLine(tempCenter[i], tempCenter[i] + Vector2.up * 0.1f, Color.red);
                Debug.DrawLine(tempCenter[i], tempCenter[i] + Vector2.right * 0.1f, Color.red);
                Debug.DrawLine(tempCenter[i], tempCenter[i] + Vector2.down * 0.1f, Color.red);
                return true;
            }
        }
        if (temp)
        {
            return true;
        }

        return false;
    }
    #endregion
    /// <summary>
    /// Maps a world point to mask pixels as FillCircle does; points off the texture count as
    /// transparent, so anything outside the sprite reads as unbuilt.
    /// </summary>
    bool IsPxAlpha0(Texture2D texture, Vector2 pos)
    {
        pos = rotate(pos - (Vector2)transform.position);
        Vector2 cPos = pos * spr.pixelsPerUnit + spr.pivot;
        if (cPos.x > texture.width || cPos.x < 0 || cPos.y > texture.height || cPos.y < 0)
        {
            return true;
        }

        // Reads the CPU copy, so paint from this frame is seen before upload.
        Color temp = textureColors[(int)cPos.y * textureWidth + (int)cPos.x];
        if (temp.a == 0)
        {
            return true;
        }
        return false;
    }

    public bool IsPosAlpa0(Vector2 pos)
    {
        return IsPxAlpha0(texture, pos);
    }

    /// <summary>
    /// Turns an offset by minus the planet's z rotation, back into the sprite's unrotated frame, so
    /// pixel lookups follow the spin.
    /// </summary>
    Vector2 rotate(Vector2 point)
    {
        float angle = transform.rotation.ToEuler().z;
        angle = -angle;
        return new Vector2(Mathf.Cos(angle) * point.x - Mathf.Sin(angle) * point.y, Mathf.Sin(angle) * point.x + Mathf.Cos(angle) * point.y);
    }
    #endregion

    #region Screen Normal Check
    /// <summary>
    /// After a 5 s wait, repeatedly gathers sample points and tests them; the coroutine ends only
    /// by starting FillAllAnimation.
    /// </summary>
    IEnumerator CheckFinish()
    {
        yield return new WaitForSeconds(5);

        int errorLimit = 1;
        float alpha0Num = 0;
        while (true)
        {
            alpha0Num = 0;

            Vector2[] checkPoint;
            if (!standardPointFinish)
            {
                // Before closing, 80 samples sit evenly on a ring of radius maxR, taken to world
                // space by TransformPoint.
                checkPoint = new Vector2[80];
                for (int i = 0; i < checkPoint.Length; i++)
                {
                    float temp = (float)i / checkPoint.Length * Mathf.PI * 2;
                    Vector2 tempA = transform.TransformPoint(Mathf.Cos(temp) * maxR, Mathf.Sin(temp) * maxR, 0);
                    checkPoint[i] = tempA;
                }
            }
            else
            {
                // After closing, the queue holds n + 1 entries for n edges, each getting 80 / n
                // samples stepped from B toward A: 5 points give 16 each, 80 total; 3 points give
                // 26 each, 78 total.
                int drawLineInterval = 80 / (standardPointsQuene.Count - 1);
                checkPoint = new Vector2[drawLineInterval * (standardPointsQuene.Count - 1)];
                for (int i = 0; i < standardPointsQuene.Count - 1; i++)
                {
                    Vector2 A = standardPoints[standardPointsQuene[i]].transform.position;
                    Vector2 B = standardPoints[standardPointsQuene[i + 1]].transform.position;
                    Vector2 S = (A - B) / drawLineInterval;
                    for (int j = 0; j < drawLineInterval; j++)
                    {
                        checkPoint[i * drawLineInterval + j] = B + S * j;
                    }
                }
            }

            // Ten samples per frame; (Length + 9) / 10 rounds the batch count up and the inner
            // bound trims the last batch.
            for (int i = 0; i < (checkPoint.Length + 9) / 10; i++)
            {
                for (int j = 0; j < Mathf.Min(10, checkPoint.Length - i * 10); j++)
                {
                    if (IsPxAlpha0(texture, checkPoint[i * 10 + j]))
                    {
                        alpha0Num++;
                        // Past the first tolerated transparent sample, finalAim follows the latest
                        // one.
                        if (alpha0Num > errorLimit)
                        {
                            finalAim = checkPoint[i * 10 + j];
                        }
                    }
                    Debug.DrawLine(checkPoint[i * 10 + j], Vector2.up * 2, Color.red);

                }
                yield return null;
            }


            // Two or more transparent samples mean not finished, and above 10 finalAim is cleared;
            // zero or one means finished.
            if (alpha0Num > errorLimit)
            {
                if (alpha0Num > 10)
                {
                    finalAim = Vector2.zero;
                }
                yield return new WaitForSeconds(5);
            }
            else
            {
                finalAim = Vector2.zero;
                print("finish!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");

                StartCoroutine(FillAllAnimation());
                yield break;
            }
        }
    }
    #endregion

    #region checkMonstorIsInPolygon

    /// <summary>
    /// Grows a centred disc from 36 pixels across by 10 every 0.2 s until it reaches textureHeight,
    /// then removes the collider, shakes and levels up.
    /// </summary>
    IEnumerator FillAllAnimation()
    {
        float fill2R = 36;

        // Captured before LevelUp runs below, so the delayed callback acts on the finished
        // planet's level.
        int lv = DataManager.planetLevel;

        Delay.DelayRun(6.5f, () =>
        {
            if (lv == 0)
            {
                UIManager.FinishGuiede();
            }

            // Every fifth level (4, 9, 14, ...) gets a space station child above the planet;
            // CreatStandardPoint skips those levels.
            if (lv % 5 == 4)
            {
                GameObject temp = Instantiate(PlanetManager.GetSpaceStation());
                temp.transform.position = Vector3.up * (2 + transform.position.y) + Vector3.back + Vector3.right * 0.1f;
                temp.transform.rotation = new Quaternion();
                temp.transform.parent = transform;
            }

            isFinish = true;
        });

        while (fill2R < textureHeight)
        {
            FillCircle((int)fill2R, transform.position);

            fill2R += 10;
            yield return new WaitForSeconds(0.2f);
        }
        Destroy(cc2d);

        FrameMusicManager.Shake();

        GameManager.inst.LevelUp();
    }
    #endregion

    #region 创建标准点

    /// <summary>
    /// Places 3 to 8 markers. Each adds a random angle between 3π/(2n) and 2π/n, so the total turn
    /// stays between 3π/2 and 2π and the points circle once in order; each sits 1/3 to 2/3 of maxR
    /// out. For n = 4 each step is 67.5 to 90 degrees.
    /// </summary>
    void CreatStandardPoint()
    {
        if (DataManager.planetLevel % 5 == 4)
        {
            return;
        }


        standardPointLine = Instantiate(PlanetManager.GetLine(), transform).GetComponent<LineRenderer>();
        standardPointLine.transform.localPosition = Vector3.back * 0.1f;

        int num = UnityEngine.Random.Range(3, 9);

        standardPoints = new GameObject[num];

        float avg = (Mathf.PI * 3 / 2) / num;
        float range = Mathf.PI * 2 / num;

        float angle = 0;
        for (int i = 0; i < num; i++)
        {

            angle += UnityEngine.Random.Range(avg, range);
            Vector2 temp = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle));
            temp *= UnityEngine.Random.Range(0.33334f, 0.6666667f) * maxR;
            standardPoints[i] = Instantiate(PlanetManager.GetStandardPoint(), transform);
            standardPoints[i].transform.localPosition = temp;

            // The id lets each marker report itself through PlanetManager.buildingScr.
            standardPoints[i].GetComponent<StandardPoint>().id = i;
        }
    }
    #region 点击判断相关

    /// <summary>
    /// Starts a new chain at the pressed marker; ignored once closed or while a drag is active.
    /// </summary>
    public void PointEnter(int id)
    {
        if (standardPointFinish)
        {
            return;
        }

        if (standardPointEnter)
        {
            return;
        }

        standardPointEnter = true;

        standardPointsQuene.Clear();
        standardPointsQuene.Add(id);

        // The line gets one vertex more than the queue; StandardPointLineFollowFinger moves that
        // trailing vertex.
        standardPointLine.positionCount = standardPointsQuene.Count + 1;
        standardPointLine.SetPosition(standardPointsQuene.Count - 1, standardPoints[id].transform.localPosition);
    }

    public void NextStandardPoint(int id)
    {
        if (standardPointFinish)
        {
            return;
        }

        if (!standardPointEnter)
        {
            return;
        }

        // With 3 or more linked points, a segment from the last point to id that crosses an
        // earlier edge is refused. The last edge shares an endpoint and is skipped; when closing
        // on the first point, the first edge is skipped too.
        if (standardPointsQuene.Count >= 3)
        {
            Line l = new Line(standardPoints[id].transform.localPosition, standardPoints[standardPointsQuene[standardPointsQuene.Count - 1]].transform.localPosition);
            for (int i = id == standardPointsQuene[0] ? 1 : 0; i < standardPointsQuene.Count - 2; i++)
            {
                if (IsLineIntersection(l, new Line(standardPoints[standardPointsQuene[i]].transform.localPosition, standardPoints[standardPointsQuene[i + 1]].transform.localPosition)))
                {
                    return;
                }
            }
            // Reaching the first point closes the polygon only if the centre is inside; otherwise
            // nothing is added.
            if (id == standardPointsQuene[0])
            {
                StandardPointFinish(id);
                return;
            }
        }

        // Already linked points are refused, which also blocks closing with fewer than 3 points.
        foreach (int i in standardPointsQuene)
        {
            if (i == id)
            {
                return;
            }
        }

        standardPointsQuene.Add(id);

        standardPointLine.positionCount = standardPointsQuene.Count + 1;
        standardPointLine.SetPosition(standardPointsQuene.Count - 1, standardPoints[id].transform.localPosition);
    }

    /// <summary>
    /// Appending the first point again gives CheckFinish its n + 1 entries; the trailing vertex is
    /// pinned on the first point, drawing the closing edge.
    /// </summary>
    public void StandardPointFinish(int id)
    {
        if (!IsCenterInPolygon())
        {
            return;
        }

        standardPointsQuene.Add(id);
        standardPointFinish = true;
        standardPointLine.SetPosition(standardPointsQuene.Count - 1, standardPoints[standardPointsQuene[0]].transform.localPosition);
    }

    /// <summary>
    /// On release the line shrinks to one vertex but the queue stays; the next PointEnter clears
    /// it.
    /// </summary>
    public void StandardPointCancel()
    {
        standardPointEnter = false;
        if (!standardPointFinish)
        {
            standardPointLine.positionCount = 1;
        }
    }

    void StandardPointLineFollowFinger(Vector2 position)
    {
        if (standardPointFinish)
        {
            return;
        }

        if (!standardPointEnter)
        {
            return;
        }

        // Taken into local space to match the markers' localPositions used for the other vertices.
        standardPointLine.SetPosition(standardPointLine.positionCount - 1, transform.InverseTransformPoint(Camera.main.ScreenPointToUnit2D(position)));
    }

    #endregion

    struct Line
    {
        public float x1, y1;
        public float x2, y2;
        public Line(Vector2 point1, Vector2 point2)
        {
            this.x1 = point1.x;
            this.x2 = point2.x;
            this.y1 = point1.y;
            this.y2 = point2.y;
        }
    }

    /// <summary>
    /// The centre is the local origin. It counts as inside when no segment from it to a vertex
    /// crosses an edge, the closing edge included; touching at shared endpoints is not a crossing.
    /// </summary>
    bool IsCenterInPolygon()
    {
        for (int i = 0; i < standardPointsQuene.Count; i++)
        {

            Line l = new Line(Vector2.zero, standardPoints[standardPointsQuene[i]].transform.localPosition);

            for (int j = 0; j < standardPointsQuene.Count - 1; j++)
            {
                if (IsLineIntersection(l, new Line(standardPoints[standardPointsQuene[j]].transform.localPosition, standardPoints[standardPointsQuene[j + 1]].transform.localPosition)))
                {
                    print("Not Cover Center");
                    return false;
                }
            }

            if (IsLineIntersection(l, new Line(standardPoints[standardPointsQuene[0]].transform.localPosition, standardPoints[standardPointsQuene[standardPointsQuene.Count - 1]].transform.localPosition)))
            {
                print("Not Cover Center");
                return false;
            }
        }
        print("Cover Center");
        return true;
    }

    /// <summary>
    /// True only for a proper crossing: bounding boxes must overlap, then each segment's endpoints
    /// must lie strictly on opposite sides of the other by cross-product signs. A zero product,
    /// touching or collinear, returns false.
    /// </summary>
    bool IsLineIntersection(Line l1, Line l2)
    {
        if ((l1.x1 > l1.x2 ? l1.x1 : l1.x2) < (l2.x1 < l2.x2 ? l2.x1 : l2.x2) ||
            (l1.y1 > l1.y2 ? l1.y1 : l1.y2) < (l2.y1 < l2.y2 ? l2.y1 : l2.y2) ||
            (l2.x1 > l2.x2 ? l2.x1 : l2.x2) < (l1.x1 < l1.x2 ? l1.x1 : l1.x2) ||
            (l2.y1 > l2.y2 ? l2.y1 : l2.y2) < (l1.y1 < l1.y2 ? l1.y1 : l1.y2))
        {
            return false;
        }

        if (((l1.x1 - l2.x1) * (l2.y2 - l2.y1) - (l1.y1 - l2.y1) * (l2.x2 - l2.x1)) *
            ((l1.x2 - l2.x1) * (l2.y2 - l2.y1) - (l1.y2 - l2.y1) * (l2.x2 - l2.x1)) >= 0 ||
            ((l2.x1 - l1.x1) * (l1.y2 - l1.y1) - (l2.y1 - l1.y1) * (l1.x2 - l1.x1)) *
            ((l2.x2 - l1.x1) * (l1.y2 - l1.y1) - (l2.y2 - l1.y1) * (l1.x2 - l1.x1)) >= 0)
        {
            return false;
        }
        return true;
    }

    #endregion
}
//==========================================================================
/// <summary>
///  小星球
/// </summary>
//===================================================================
public class Planet3 : MonoBehaviour
{

    /// <summary>
    /// 360 over the sprite texture height; sent to the shader as _max and scales R.
    /// </summary>
    float maxPxR;
    public bool isFinish = false;

    float lastASS = 0;
    CircleCollider2D cc2d;
    Material mat;
    /// <summary>
    /// Growth ratio is ownedAss / assNeed, starting at 1 of 2.
    /// </summary>
    int assNeed = 2;
    int ownedAss = 1;

    float maxR = 1.825f;
    public float R = 0.1825f;

    #region Interface
    public float GetMaxR()
    {
        return maxR;
    }

    public void SetAssNeed(int num)
    {
        this.assNeed = num;
    }

    /// <summary>
    /// Clamps to assNeed and pays only the real gain: need 2, owned 1, adding 3 gives 2 owned and 1
    /// money.
    /// </summary>
    public void AddOwendAss(int num)
    {
        lastASS = ownedAss;
        ownedAss += num;
        if (ownedAss > assNeed)
        {
            this.ownedAss = assNeed;
        }
        DataManager.AddMoney(ownedAss - lastASS);
        Growth();
    }
    #endregion


    #region Main Function
    // Use this for initialization
    void Start()
    {
        #region Get Component
        cc2d = gameObject.AddComponent<CircleCollider2D>();
        cc2d.isTrigger = true;
        SpriteRenderer sr = transform.Find("Planet").GetComponent<SpriteRenderer>();
        mat = sr.material;
        #endregion

        #region Generate Planet Textur

        // Half the sprite height in world units.
        maxR = sr.sprite.texture.height / sr.sprite.pixelsPerUnit / 2;
        maxPxR = 360 / (float)sr.sprite.texture.height;
        mat.SetFloat("_max", maxPxR);

        Growth();
        #endregion
    }

    private void Update()
    {
        transform.rotation = Quaternion.Euler(Vector3.forward * Time.time * 2f);

        // Keeps the collider matching R, which Growth changes.
        cc2d.radius = R;
    }

    /// <summary>
    /// Maps the ratio onto 0.1 to 1 for _Value and R, so 1 of 2 gives 0.55. At 1 or more it
    /// finishes, levels up once thanks to the isFinish guard, and starts BuildRaise.
    /// </summary>
    void Growth()
    {
        if (isFinish) return;
        float offset = (float)ownedAss / assNeed;
        if (offset >= 1)
        {
            this.isFinish = true;
            offset = 1;
            GameManager.inst.LevelUp();
            StartCoroutine(BuildRaise());
        }

        offset = offset * 0.9f + 0.1f;
        mat.SetFloat("_Value", offset);
        R = offset * maxR * maxPxR;
    }


    /// <summary>
    /// Raises _max from maxPxR by 0.2 per second, every frame, with no end.
    /// </summary>
    IEnumerator BuildRaise()
    {
        float temp = maxPxR;
        while (true)
        {
            print(maxPxR);
            temp += Time.deltaTime / 5;
            print(maxPxR + "==============");
            mat.SetFloat("_max", temp);
            yield return null;
        }
    }
    #endregion


}
