// Small replacement for the iTween asset-store package: MoveTo slides an object to the x and y
// given (localPosition when islocal), starting after delay and arriving after time, in a straight
// line. Other keys, such as easetype, don't change where the object ends and are ignored.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	int tweens;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	/// <summary>A new move of the same object replaces the one under way.</summary>
	public static void MoveTo(GameObject target, Hashtable args)
	{
		iTween tween = target.GetComponent<iTween>() ?? target.AddComponent<iTween>();
		tween.tweens++;
		tween.StartCoroutine(tween.Move(tween.tweens, args));
	}

	static float Number(Hashtable args, string key, float otherwise) { return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : otherwise; }

	IEnumerator Move(int id, Hashtable args)
	{
		float delay = Number(args, "delay", 0), time = Number(args, "time", 1);
		if (delay > 0) yield return new WaitForSeconds(delay);
		Vector3 from = transform.position;
		Vector3 to = new Vector3(Number(args, "x", from.x), Number(args, "y", from.y), Number(args, "z", from.z));
		float start = Time.time;
		while (id == tweens)
		{
			float k = time <= 0 ? 1 : Mathf.Clamp((Time.time - start) / time, 0, 1);
			transform.position = from + (to - from) * k;
			if (k >= 1) yield break;
			yield return null;
		}
	}
}
