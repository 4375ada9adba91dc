/*
 * Small helpers for material alpha, angle wrapping, time text, tween restarts and opening URLs.
 */
using System; 
using UnityEngine;

public static class UtilParking {
	
	public static void SetAlpha(GameObject gameObj,float alphaValue){
		
		Color aColor = gameObj.renderer.material.color;
		aColor.a = alphaValue;
		gameObj.renderer.material.color = aColor;
		
	}


	public static float NormalizeAngleDeg (float  value) {
		value *= Mathf.Deg2Rad;
		// Atan2 of the sine and cosine wraps any angle into -180 to 180; 270 becomes -90.
		return Mathf.Atan2 (Mathf.Sin (value), Mathf.Cos (value)) * Mathf.Rad2Deg;
	}

	public static float ShortAngleDifDeg (float  val1, float  val2) {
		return NormalizeAngleDeg (val1 - val2);
	}

	public static string FormatSeconds(float elapsed) {
	  // Works in whole hundredths: 75.456 s becomes 7545, which is 1 min, 15 s, 45, shown as "01
	  // 15 45".
	  int l_Tmp = (int) (elapsed * 100.0f);
	  int min = l_Tmp / (60 * 100); l_Tmp -= min * (60 * 100);
	  int sec = l_Tmp / 100; l_Tmp -= sec * 100;
	  int hundreds = l_Tmp;
	  return String.Format("{0:00} {1:00} {2:00}", min, sec, hundreds);
	}
	
	public static void play(string tweenId){
		Holoville.HOTween.HOTween.Rewind(tweenId);
		Holoville.HOTween.HOTween.Play(tweenId);
	}
	
	public static void OpenURL(string url)
	{
		if (Application.isWebPlayer) {
				// Escapes backslashes, quotes and line breaks because the URL is placed inside a
				// JavaScript string; a null URL becomes empty.
				string safeUrl = (url ?? "").Replace("\\", "\\\\").Replace("'", "\\'").Replace("\r", "\\r").Replace("\n", "\\n");
				Application.ExternalEval("window.location='" + safeUrl + "';"); 
			}else
			Application.OpenURL(url);
	}
	


} 
