/*
 * Keeps a mask texture over this object's sprite, in which alpha 0 marks a cleared pixel, and
 * punches holes in it. Start builds the mask from the sprite's alpha, hands it to the material's
 * "_Mask" slot, copies its pixels into textureColors and clears a large circle around the base.
 * After that, trigger contacts and mouse buttons clear or set pixels in textureColors and raise
 * IsneedUpdata. Update then pushes the buffer to the GPU once per frame. Every routine maps world
 * points into sprite pixels the same way: subtract the position, undo the z rotation, scale by
 * pixelsPerUnit and add the pivot.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class WeaponCloud : MonoBehaviour
{
    /// <summary>
    /// Mask texture, created in Settexture at the sprite texture's size, in ARGB32 with mipmaps.
    /// </summary>
    protected Texture2D texture;
    private Material mate;
    private Sprite spr;
    /// <summary>
    /// CPU copy of the mask, row by row from the bottom, so pixel (x, y) sits at textureWidth * y +
    /// x.
    /// </summary>
    private Color[] textureColors;
    private int textureWidth;
    private int textureHeight;
    /// <summary>
    /// Dirty flag: set by the circle routines and cleared by UpdateTextureColors after it uploads
    /// textureColors.
    /// </summary>
    private bool IsneedUpdata;
    /// <summary>
    /// Scratch list of pixel coordinates reused by HideCirclePx; it only grows, and entries past
    /// the count used in a call are stale.
    /// </summary>
    private List<Vect2Int> pxs = new List<Vect2Int>();

    /// <summary>
    /// Order matters: the mask must exist before it is bound and read back, and textureColors must
    /// be filled before DrawCenter writes into it.
    /// </summary>
    private void Start()
    {
        SpriteRenderer sp = GetComponent<SpriteRenderer>();

        mate = sp.material;

        spr = sp.sprite;
        Settexture();

        mate.SetTexture("_Mask", texture);
        textureColors = texture.GetPixels();

        DrawCenter();
    }

    /// <summary>
    /// Clears a circle 320 pixels across, centred on PlanetManager.buildingScr's position.
    /// </summary>
    protected virtual void DrawCenter()
    {
        DoCircleChange(320,PlanetManager.buildingScr.transform.position);
    }

    /// <summary>
    /// Left button alone shows one mask pixel, right button alone hides one and clears a radius-30
    /// circle, and both together do nothing; the buffer is uploaded last each frame.
    /// </summary>
    private void Update()
    {
        if (Input.GetMouseButton(0) && !Input.GetMouseButton(1))
        {
            ShowOrHidePx(texture, CameraExtend.ScreenPointToUnit2D(Camera.main, Input.mousePosition), true);
        }

        if (!Input.GetMouseButton(0) && Input.GetMouseButton(1))
        {
            ShowOrHidePx(texture, CameraExtend.ScreenPointToUnit2D(Camera.main, Input.mousePosition), false);
            HideCirclePx(texture, CameraExtend.ScreenPointToUnit2D(Camera.main, Input.mousePosition), 30);
        }

        UpdateTextureColors();
    }

    /// <summary>
    /// Reading spr.texture with GetPixels needs the sprite texture to be read/write enabled. The
    /// loop keeps each pixel's alpha and blacks out its colour.
    /// </summary>
    private void Settexture()
    {
        int x = spr.texture.width;
        int y = spr.texture.height;

        texture = new Texture2D(spr.texture.width, spr.texture.height, TextureFormat.ARGB32, true);
        Color[] color = spr.texture.GetPixels();
        for (int i = 0; i < color.Length; i++)
        {
            color[i] = new Color(0, 0, 0, color[i].a);
        }

        texture.SetPixels(0, 0, x, y, color);
        texture.Apply();

        textureWidth = texture.width;
        textureHeight = texture.height;
    }

    //显示或隐藏简单区域
    private void ShowOrHidePx(Texture2D texture, Vector2 pos, bool isShow = false)
    {
        // Example: with pixelsPerUnit 100, pivot (256, 256), no rotation and an offset of (0.5,
        // -0.2) from the object, p is (306, 236).
        pos = rotate(pos - (Vector2) transform.position);
        Vector2 p = pos * spr.pixelsPerUnit + spr.pivot;
        if (p.x >= texture.width || p.x < 0 || p.y >= texture.height || p.y < 0)
        {
            return;
        }
            
        Color color = new Color(0, 0, 0, 0);
        if (isShow)
        {
            color = new Color(0, 0, 0, 1);
        }
            
        // Writes the texture directly and calls Apply, and textureColors too, so the next upload
        // keeps it.
        textureColors[textureWidth * (int) p.y + (int) p.x] = color;
        texture.SetPixel((int) p.x, (int) p.y, color);
        texture.Apply();
    }

    //检查像素是否是透明的
    private bool IsPxAlpha0(Texture2D texture, Vector2 pos)
    {
        // Points that map outside the texture count as transparent, so they never count as a hit.
        pos = rotate(pos - (Vector2) transform.position);
        Vector2 p = pos * spr.pixelsPerUnit + spr.pivot;
        if (p.x > texture.width || p.x < 0 || p.y > texture.height || p.y < 0)
        {
            return true;
        }

        if (texture.GetPixel((int)p.x, (int) p.y).a == 0)
        {
            return true;
        }

        return false;
    }
    //隐藏圆形区域
    protected bool HideCirclePx(Texture2D texture, Vector2 pos, int radius, bool isNeedCheckCleanAndReturn = false)
    {
        // With isNeedCheckCleanAndReturn set, returns true if at least one pixel in the area was
        // not yet transparent before it was cleared; otherwise it always returns false.
        bool isCleanOne = false;
        
        pos = rotate(pos - (Vector2) transform.position);
        Vector2 p = pos * spr.pixelsPerUnit + spr.pivot;

        // The column range is clamped to the texture. If it lies wholly to the left or right,
        // nothing is cleared.
        float startX = p.x - radius;
        float endX = p.x + radius;

        if (startX < 0)
        {
            startX = 0;
        }

        if (endX < 0)
        {
            return false;
        }

        if (startX > textureWidth - 1)
        {
            return false;
        }

        if (endX > textureWidth - 1)
        {
            endX = textureWidth - 1;
        }

        int j = 0;
        int startCount = pxs.Count;
        for (int i = (int) startX; i <= endX; i++)
        {
            // Each column's half height follows a cosine, not a true circle. With radius 30: 30 at
            // the centre, 21 at 15 pixels out (a circle would give 26), and 0 at the edge.
            int high = (int) (Mathf.Cos((i - p.x) / radius * Mathf.PI / 2) * radius + 0.5f);
            int low = -high;
            high += (int) p.y;
            low += (int) p.y;

            if (high < 0)
            {
                continue;
            }

            if (low > textureHeight - 1)
            {
                continue;
            }

            if (high > textureHeight - 1)
            {
                high = textureHeight - 1;
            }

            if (low < 0)
            {
                low = 0;
            }

            for (int k = low; k <= high; k++)
            {
                // Reuses existing list entries before appending, so repeated calls allocate
                // nothing once the list is big enough.
                if (j < startCount)
                {
                    pxs[j].x = i;
                    pxs[j].y = k;
                }
                else
                {
                    pxs.Add(new Vect2Int(i, k));
                }
                j += 1;
            }
        }

        IsneedUpdata = true;

        // Second pass: the coordinates gathered above are all in range, and each is set to
        // transparent black.
        for (int i = 0; i < j; i++)
        {
            if (isNeedCheckCleanAndReturn && !isCleanOne)
            {
                if (textureColors[textureWidth * pxs[i].y + pxs[i].x].a != 0)
                {
                    isCleanOne = true;
                }
            }
            
            textureColors[textureWidth * pxs[i].y + pxs[i].x] = Vector4.zero;
        }

        return isCleanOne;
    }
    //显示或隐藏大圆形圆域
    public void DoCircleChange(int Rx2, Vector2 Center, bool isClean = true)
    {
        // Rx2 is the circle's diameter in pixels. Columns run from cx + Rx2/2 + f down to
        // cx - Rx2/2 + f.
        Center = rotate(Center - (Vector2)transform.position);
        Vector2 p = Center * spr.pixelsPerUnit + spr.pivot;
        int cx = (int) p.x;
        int cy = (int) p.y;
        int f;
        // For Rx2 of 0 or 1 there is no shift. Otherwise f is 0, 1 or 2, moving the circle right
        // by that many pixels.
        if (Rx2 / 2 == 0)
        {
            f = 0;
        }
        else
        {
            f = Random.Range(0, 3);
        }
        
        for (int x = 0; x <= Rx2; x++)
        {
            int xx = cx + Rx2 / 2 - x + f;
            if (xx < 0)
            {
                continue;
            }
            if (xx >= textureWidth)
            {
                continue;
            }
            // Gives the column's top. Example: Rx2 20 at x = 10 gives acos(0) = π/2, so yy = cy +
            // 10; at x = 0 it gives acos(-1) = π, so yy = cy.
            int yy = (int)(Mathf.Sin(Mathf.Acos((x / (float)Rx2 - 0.5f) * 2)) * Rx2 / 2 + cy);
            if (isClean == false)
            {
                // The column runs from 2cy - yy up to yy, mirrored about cy. Rows below 0 are
                // skipped and rows at textureHeight or above end it.
                for (int y = (-yy + 2 * cy); y <= yy; y++)
                {
                    if (y < 0)
                    {
                        continue;
                    }

                    if (y >= textureHeight)
                    {
                        break;
                    }
                    textureColors[textureWidth * y + xx] = Color.white;
                    IsneedUpdata = true;
                }
            }
            else
            {
                for (int y = (-yy + 2 * cy); y <= yy; y++)
                {
                    if (y < 0)
                    {
                        continue;
                    }

                    if (y >= textureHeight)
                    {
                        break;
                    }
                    textureColors[textureWidth * y + xx] = Vector4.zero;
                    IsneedUpdata = true;
                }
            }
        }
    }

    /// <summary>
    /// Uploads the whole buffer at most once per frame, however many circles were cleared since the
    /// last upload.
    /// </summary>
    private void UpdateTextureColors()
    {
        if (IsneedUpdata)
        {
            texture.SetPixels(textureColors);
            texture.Apply();
            IsneedUpdata = false;
           
        }
    }
    //3选1，按照被炸物体上的需要检测的像素点，检测这次爆炸应该定位到哪个也要点上。  
    protected bool CheckBombCenter(out List<Vector2> Center, GameObject go, int checkType = 1)
    {
        
        // Center is never null on return. The child named "ColliderObj" is first stretched over
        // the projectile's recent path by UpdateInfo.
        Center = new List<Vector2>();

        ColliderObj cObj = go.transform.Find("ColliderObj")?.GetComponent<ColliderObj>();
        if (cObj == null)
        {
            return false;
        }
        cObj.UpdateInfo();
        
        
        // Type 1: scans the swept grid in order and returns only the first point whose mask pixel
        // is not transparent.
        if (checkType == 1)
        {
            List<Vector2> points = cObj.GetPostions(spr.pixelsPerUnit);
            for (int i = 0; i < points.Count; i++)
            {
                if (!IsPxAlpha0(texture, points[i]))
                {
                    Center.Add(points[i]);
                    return true;
                }
            }

            return false;
        }

        // Type 2: returns every midline point. The result is true if any of them is not
        // transparent, and the flag stays set once a point is found.
        if (checkType == 2)
        {
            bool hasOpaque = false;
            List<Vector2> points = cObj.GetCenterPostions(spr.pixelsPerUnit);
            for (int i = 0; i < points.Count; i++)
            {
                if (hasOpaque || !IsPxAlpha0(texture, points[i]))
                {
                    hasOpaque = true;
                }
                Center.Add(points[i]);
            }

            if (hasOpaque)
            {
                return true;
            }

            return false;
        }
        
        // Type 3 tests only the collider object's own position.
        if (checkType == 3)
        {
            bool hasOpaque = false;
            List<Vector2> points = new List<Vector2>(){cObj.transform.position};
            for (int i = 0; i < points.Count; i++)
            {
                if (hasOpaque || !IsPxAlpha0(texture, points[i]))
                {
                    hasOpaque = true;
                }
                Center.Add(points[i]);
            }

            if (hasOpaque)
            {
                return true;
            }

            return false;
        }

        return false;
    }

    protected virtual void OnTriggerStay2D(Collider2D collision)
    {
        
        print(collision.name);
        
        // Contacts with these four instantiated objects never cut the mask.
        if (collision.gameObject.name == "c10(Clone)" ||
            collision.gameObject.name == "c9_2(Clone)" ||
            collision.gameObject.name == "c9_1(Clone)" ||
            collision.gameObject.name == "c9_0(Clone)")
        {
            return;
        }
        List<Vector2> p;
        // On a hit: clear a 20-pixel circle at the first point, draw a red debug cross, move the
        // projectile there and send "BeDestroy"; having no receiver is not an error.
        if (CheckBombCenter(out p, collision.gameObject))
        {
            DoCircleChange(20, p[0]);
            Debug.DrawLine(p[0],p[0]+Vector2.right*0.2f,Color.red);
            Debug.DrawLine(p[0],p[0]+Vector2.left*0.2f,Color.red);
            Debug.DrawLine(p[0],p[0]+Vector2.up*0.2f,Color.red);
            Debug.DrawLine(p[0],p[0]+Vector2.down*0.2f,Color.red);
            collision.gameObject.transform.position = p[0];
            collision.SendMessage("BeDestroy", SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Rotates by the negated z angle, taking the point into the sprite's unrotated frame.
    /// Mathf.Cos and Mathf.Sin take the angle in radians.
    /// </summary>
    private Vector2 rotate(Vector2 point)
    {
        float angle = transform.rotation.ToEuler().z;
        angle = -angle;
        return new Vector2(Mathf.Cos(angle) * point.x - Mathf.Sin(angle) * point.y,
            Mathf.Sin(angle) * point.x + Mathf.Cos(angle) * point.y);
    }
}
