/*
 * Turns a transform about z so its local +x axis points at a target's x and y, ignoring z.
 * LookAt2D applies the angle, GetLookAt2D computes the same rotation and returns it, and the
 * Transform overloads pass aim.position.
 */
using UnityEngine;
/// <summary>
/// 物体朝向方向 2D
/// </summary>
public static class TransformExtend {
    
	public static void LookAt2D(this Transform tr,Vector2 forward) {

        // The tiny addend avoids dividing by zero when both points coincide, which yields 270
        // degrees.
        float distance = Vector2.Distance(tr.position, forward) + 0.000001f;

        float x = tr.position.x - forward.x;
        float y = tr.position.y - forward.y;
        float cos = x / distance;
        
        float angle = Mathf.Acos(cos);
       
        // Acos spans only 0 to π, so the sign of y picks the half turn: a target at (1,0) from the
        // origin gives π+π, which is 0 degrees, and one at (0,1) gives π-π/2, which is 90 degrees.
        if(y >= 0) {
            angle += Mathf.PI;
        } else {
            angle = Mathf.PI - angle;
        }

        float degrees = (angle / Mathf.PI) * 180;

        tr.rotation = Quaternion.Euler(0, 0, degrees);
    }
    /// <summary>
    /// 物体朝向方向 2D
    /// </summary>
    /// <param name="tr"></param>
    /// <param name="aim"></param>
    public static void LookAt2D(this Transform tr,Transform aim) {
        LookAt2D(tr, aim.position);
    }


    /// <summary>
    /// 获取朝向四元数 2D
    /// </summary>
    /// <param name="tr"></param>
    /// <param name="forward"></param>
    public static Quaternion GetLookAt2D(this Transform tr, Vector2 forward) {

        float distance = Vector2.Distance(tr.position, forward) + 0.000001f;

        float x = tr.position.x - forward.x;
        float y = tr.position.y - forward.y;
        float cos = x / distance;

        float angle = Mathf.Acos(cos);

        if (y >= 0) {
            angle += Mathf.PI;
        } else {
            angle = Mathf.PI - angle;
        }

        float degrees = (angle / Mathf.PI) * 180;
        return Quaternion.Euler(0, 0, degrees);
    }
    /// <summary>
    /// 朝向transform 2D
    /// </summary>
    /// <param name="aim"></param>
    public static Quaternion GetLookAt2D(this Transform tr, Transform aim) {
        return GetLookAt2D(tr, aim.position);
    }
}
