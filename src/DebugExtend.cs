/*
 * Draws a red three-axis cross centered on point, with arms of length size. Debug.DrawLine uses
 * its default duration, so the cross shows in the Scene view for one frame.
 */
using UnityEngine;

public static class DebugExtend {
    public static void DrawPointX(this Debug debug, Vector3 point,float size = 0.5f) {
        Debug.DrawLine(point, point + Vector3.left * size, Color.red);
        Debug.DrawLine(point, point + Vector3.right * size, Color.red);
        Debug.DrawLine(point, point + Vector3.up * size, Color.red);
        Debug.DrawLine(point, point + Vector3.down * size, Color.red);
        Debug.DrawLine(point, point + Vector3.forward * size, Color.red);
        Debug.DrawLine(point, point + Vector3.back * size, Color.red);
    }
}
