/*
 * Scales a position on an 800 by 480 layout to the screen: getX(400) on a 1600-pixel-wide screen
 * returns 800.
 */
using UnityEngine;

public class Utils {

	public static float getX(float valX) {
		float nV = (valX / 800*100);

		return  (nV / 100) * Screen.width;
		
	}
	
	public static float getY(float valY) {
		float nV = (valY / 480*100);
		
		return  (nV / 100) * Screen.height;
	}
}
