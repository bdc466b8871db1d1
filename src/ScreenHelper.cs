/*
 * Converts a rectangle given as fractions of the screen into pixels. Example: (0.5, 0, 0.25, 1) on
 * an 800×600 screen gives x 400, y 0, width 200, height 600.
 */
using UnityEngine;

public static class ScreenHelper {

    public static Rect screenRect(float tx, float ty, float tw, float th) {
    
        float ax = tx * Screen.width;
        float ay = ty * Screen.height;
        float aw = tw * Screen.width;
        float ah = th * Screen.height;
        return new Rect(ax,ay,aw,ah);
	}
	
}
