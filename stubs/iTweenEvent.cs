// A stand-in for iTween's visual-editor event (iTweenEvent), outside code that no registry serves.
// An event has a name, what it tweens (move, rotate or scale to a target) and a time.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTweenEvent : MonoBehaviour
{
	public enum TweenType { MoveTo, RotateTo, ScaleTo }
	
	public string tweenName;
	public TweenType type;
	// The position of a MoveTo, the scale of a ScaleTo.
	public Vector3 target;
	public Quaternion targetRotation;
	public float time = 1;
	
	/// <summary>
	/// The event of that name on the object; fails when there is none.
	/// </summary>
	public static iTweenEvent GetEvent(GameObject obj, string name)
	{
		iTweenEvent tween = obj.components.OfType<iTweenEvent>().FirstOrDefault(e => e.tweenName == name);
		if (tween == null)
			throw new ArgumentException(obj.name + " has no iTweenEvent named " + name);
		return tween;
	}
	
	/// <summary>
	/// Tweens the transform from where it is to the target over the time, frame by frame.
	/// </summary>
	public void Play()
	{
		Engine.Log(gameObject.name + " tweens " + tweenName);
		StartCoroutine(Tween());
	}
	
	IEnumerator Tween()
	{
		Vector3 fromPosition = transform.position, fromScale = transform.localScale;
		Quaternion fromRotation = transform.rotation;
		for (float elapsed = 0; elapsed < time; )
		{
			yield return null;
			elapsed += Time.deltaTime;
			if (type == TweenType.MoveTo)
				transform.position = Vector3.Lerp(fromPosition, target, elapsed / time);
			else if (type == TweenType.RotateTo)
				transform.rotation = Quaternion.Slerp(fromRotation, targetRotation, elapsed / time);
			else
				transform.localScale = Vector3.Lerp(fromScale, target, elapsed / time);
		}
	}
}
