/*
 * Gives the world-space size and edge points of the main camera's orthographic view, with edges
 * measured from the world origin.
 */
using UnityEngine;

public static class WorldScreenUtil {
    public static float screenRatio = 0;
    private static void CalculateRatio() {
        // Ratio and size are read from Camera.main once and then cached, and a zero ratio means
        // they have not yet been computed.
        if (screenRatio != 0) {
            return;
        }
        screenRatio = (float)Camera.main.pixelWidth / Camera.main.pixelHeight;
        cameraSize = Camera.main.orthographicSize;
    }

    public static float cameraSize = 0f;

    public static float Width () {
        CalculateRatio();
        // For example, size 5 at 1920x1080 gives a height of 10 and a width of about 17.78.
        return cameraSize * 2 * screenRatio;
    }

    public static float Height () {
        CalculateRatio();
        return cameraSize * 2;
    }

    public static Vector2 Left () {
        CalculateRatio();
        return new Vector2(-cameraSize * screenRatio, 0);
    }

    public static Vector2 Right () {
        CalculateRatio();
        return new Vector2(cameraSize * screenRatio, 0);
    }

    public static Vector2 Top () {
        CalculateRatio();
        return new Vector2(0, cameraSize);
    }

    public static Vector2 Bottom () {
        CalculateRatio();
        return new Vector2(0, -cameraSize);
    }
}
