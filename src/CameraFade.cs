using UnityEngine;

/// <summary>
/// The screen's overlay colour, on the free camera. StartFade fades it from the colour it shows now
/// to another over that many seconds, a step each frame.
/// </summary>
public class CameraFade : MonoBehaviour
{
	public Color currentColor = Color.clear;
	private Color startColor, targetColor;
	private float duration, elapsed;
	
	public void StartFade(Color color, float seconds)
	{
		startColor = currentColor;
		targetColor = color;
		duration = seconds;
		elapsed = 0;
	}
	
	void Update ()
	{
		if (elapsed < duration)
		{
			elapsed += Time.deltaTime;
			currentColor = Color.Lerp(startColor, targetColor, elapsed / duration);
		}
	}
}
