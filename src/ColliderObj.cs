/*
 * Tracks where a projectile has been over the last frames and stretches its BoxCollider2D over the
 * distance it moved, so fast shots still meet the mask. The owner calls UpdateInfo first, then
 * samples world points across the stretched box with GetPostions, or along its midline with
 * GetCenterPostions, spaced one sprite pixel apart.
 */
using System.Collections.Generic;
using UnityEngine;

public class ColliderObj : MonoBehaviour
{
     /// <summary>
     /// Position history kept by Update. After frame n, thisPostion is the position in n,
     /// upDateLastPostion the one in n-1 and lastlastPostion the one in n-2.
     /// </summary>
     public Vector2 lastlastPostion = Vector2.zero;
     public Vector2 lastPostion = Vector2.zero;
     public Vector2 upDateLastPostion;
     public Vector2 thisPostion;
     public Bounds bounds;
     private BoxCollider2D bC2d;
     private Vector2 colliderSize;

     private void Awake()
     {
          bC2d = GetComponent<BoxCollider2D>();
          // Keeps the original box size; later calls scale the width from it, not from the
          // stretched size.
          colliderSize = bC2d.size;
     }

     private void Update()
     {
          lastlastPostion = upDateLastPostion;
          upDateLastPostion = thisPostion;
          thisPostion = transform.position;
     }

     /// <summary>
     /// While lastPostion is still zero, it takes the position from two frames back; after that,
     /// the one from the previous frame.
     /// </summary>
     public void UpdateInfo()
     {
          if (lastPostion == Vector2.zero)
          {
               lastPostion = lastlastPostion;
          }
          else
          {
               lastPostion = upDateLastPostion;
          }

          float dis = Vector2.Distance(lastPostion, thisPostion);
          // Stretches along local x. With a box 0.1 wide and a distance of 0.5, the size becomes
          // 0.5 and the offset becomes 0.3.
          Vector2 offset = new Vector2(dis / 2 + colliderSize.x / 2, 0);
          bC2d.size = new Vector2(dis, colliderSize.y);
          bC2d.offset = offset;
          bounds = bC2d.bounds;
     }

     /// <summary>
     /// Corners work out to x from w/2 - dis to w/2, where w is the original width and dis the
     /// distance travelled, and y over the full height. Example: w 0.1, dis 0.5 and 100 pixels per
     /// unit give x from -0.45 to 0.05 in 0.01 steps.
     /// </summary>
     public List<Vector2> GetPostions(float pixelsPerUnit)
     {
          float stepD = 1 / pixelsPerUnit;
          List<Vector2> needKnow = new List<Vector2>();
          Vector2 leftUp = -Vector2.right * bC2d.size.x / 2 + Vector2.up * bC2d.size.y / 2 - bC2d.offset + new Vector2(colliderSize.x, 0);
          Vector2 leftDown = -Vector2.right * bC2d.size.x / 2 - Vector2.up * bC2d.size.y / 2 - bC2d.offset + new Vector2(colliderSize.x, 0);
          Vector2 rightUp = Vector2.right * bC2d.size.x / 2 + Vector2.up * bC2d.size.y / 2 - bC2d.offset + new Vector2(colliderSize.x, 0);

          // Order is column by column from left to right, each from top to bottom. CheckBombCenter
          // type 1 takes the first hit in this order.
          for (float i = leftUp.x; i <= rightUp.x; i += stepD)
          {
               for (float i2 = leftUp.y; i2 >= leftDown.y; i2 -= stepD)
               {
                    needKnow.Add(transform.TransformPoint(new Vector2(i,i2)));
                    Debug.DrawLine(transform.TransformPoint(new Vector2(i,i2)),transform.TransformPoint(new Vector2(i,i2))+Vector3.right*0.001f);  
               }
          }
          
          return needKnow;
     }
     
     /// <summary>
     /// Samples the box's midline (local y = 0) from -size.x/2 to size.x/2 around the transform,
     /// without applying the collider offset.
     /// </summary>
     public List<Vector2> GetCenterPostions(float pixelsPerUnit)
     {
          float stepD = 1 / pixelsPerUnit;
          List<Vector2> needKnow = new List<Vector2>();
          Vector2 leftUp = -Vector2.right * bC2d.size.x / 2 + Vector2.up * bC2d.size.y / 2;
          Vector2 leftDown = -Vector2.right * bC2d.size.x / 2 - Vector2.up * bC2d.size.y / 2;
          Vector2 rightUp = Vector2.right * bC2d.size.x / 2 + Vector2.up * bC2d.size.y / 2;

          for (float i = leftUp.x; i <= rightUp.x; i += stepD)
          {
               float ip = (leftUp.y + leftDown.y)/2;
                    needKnow.Add(transform.TransformPoint(new Vector2(i,ip)));
                    Debug.DrawLine(transform.TransformPoint(new Vector2(i,ip)),transform.TransformPoint(new Vector2(i,ip))+Vector3.right*0.001f);  
          }
          
          return needKnow;
     }
}
