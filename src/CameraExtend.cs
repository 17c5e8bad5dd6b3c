/*
 * Converts a screen pixel to a world offset from the center of an orthographic camera, ignoring
 * the camera's position.
 */
using UnityEngine;

public static class CameraExtend {
    /// <summary>
    /// 屏幕坐标转换为实际坐标
    /// </summary>
    /// <param name="ScreenPosint">屏幕坐标</param>
    public static Vector2 ScreenPointToUnit2D(this Camera camera,Vector2 ScreenPosint) {
        float y = (ScreenPosint.y / Screen.height - 0.5f) * camera.orthographicSize * 2;
        float x = (ScreenPosint.x / Screen.width - 0.5f) * camera.orthographicSize * 2 * Screen.width / Screen.height;
        return new Vector2(x, y);
    }
}
