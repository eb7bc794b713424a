// Stand-in for the iTween plug-in (not its code): MoveTo moves an object over "time" seconds of
// game time, to "x"/"y"/"z" or along a "path", eased, then sends "oncomplete" to it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeInQuad, easeOutCubic }

	Hashtable args;
	Vector3[] points;
	float elapsed, duration;

	public static Hashtable Hash(params object[] args)
	{
		var table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Vector3 from = target.transform.position, to = from;
		if (args.ContainsKey("x")) to.x = Convert.ToSingle(args["x"]);
		if (args.ContainsKey("y")) to.y = Convert.ToSingle(args["y"]);
		if (args.ContainsKey("z")) to.z = Convert.ToSingle(args["z"]);
		iTween tween = target.AddComponent<iTween>();
		tween.args = args;
		tween.points = args["path"] as Vector3[] ?? new[] { from, to };
		tween.duration = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1;
	}

	/// <summary>The point at fraction t of the way along the polyline.</summary>
	Vector3 Along(float t)
	{
		float total = 0;
		for (int i = 1; i < points.Length; i++) total += Vector3.Distance(points[i - 1], points[i]);
		float left = t * total;
		for (int i = 1; i < points.Length; i++)
		{
			float d = Vector3.Distance(points[i - 1], points[i]);
			if (left <= d && d > 0) return Vector3.Lerp(points[i - 1], points[i], left / d);
			left -= d;
		}
		return points[points.Length - 1];
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		float t = duration > 0 ? Math.Min(1, elapsed / duration) : 1;
		EaseType ease = args["easetype"] is EaseType e ? e : EaseType.linear;
		float eased = ease == EaseType.easeInQuad ? t * t : ease == EaseType.easeOutCubic ? 1 - (1 - t) * (1 - t) * (1 - t) : t;
		transform.position = Along(eased);
		if (t < 1) return;
		Destroy(this);
		if (args["oncomplete"] is string message) gameObject.SendMessage(message);
	}
}

/// <summary>A named path of nodes in the scene.</summary>
public class iTweenPath : MonoBehaviour
{
	public string pathName = "";
	public List<Vector3> nodes = new List<Vector3>();

	public static Vector3[] GetPath(string requestedName) =>
		FindObjectsOfType<iTweenPath>().FirstOrDefault(p => p.pathName == requestedName)?.nodes.ToArray();
}
