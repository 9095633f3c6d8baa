// Stand-in for the iTween tween library (not the library itself), written from what the game's
// scripts call. A tween is a component on its object that moves, turns or scales it in Update over
// its time, after its delay, ends exactly on the target and then removes itself. Easing is linear.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear,
		easeInOutCirc
	}

	private enum Kind
	{
		move,
		rotate,
		scale
	}

	private Kind _kind;
	private Hashtable _args;
	private Vector3[] _points;
	private float _time, _delay, _elapsed;
	private bool _running;
	private Vector3 _from;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			table[args[i]] = args[i + 1];
		return table;
	}

	/// <summary>
	/// To x, y and z in world space (the axes not given stay), or along path, point by point.
	/// </summary>
	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, Kind.move, args);
	}

	/// <summary>
	/// Puts the object at position and moves it back to where it was.
	/// </summary>
	public static void MoveFrom(GameObject target, Vector3 position, float time)
	{
		Vector3 end = target.transform.position;
		target.transform.position = position;
		Launch(target, Kind.move, Hash("x", end.x, "y", end.y, "z", end.z, "time", time));
	}

	public static void RotateTo(GameObject target, Hashtable args)
	{
		Launch(target, Kind.rotate, args);
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Launch(target, Kind.scale, args);
	}

	public static void Stop(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>())
		{
			tween.enabled = false;
			Destroy(tween);
		}
	}

	private static void Launch(GameObject target, Kind kind, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween._kind = kind;
		tween._args = args;
		tween._points = args["path"] as Vector3[];
		tween._time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
		tween._delay = args.ContainsKey("delay") ? Convert.ToSingle(args["delay"]) : 0f;
	}

	private Vector3 Current
	{
		get
		{
			switch (_kind)
			{
				case Kind.move: return transform.position;
				case Kind.rotate: return transform.localRotation.eulerAngles;
				default: return transform.localScale;
			}
		}
		set
		{
			switch (_kind)
			{
				case Kind.move: transform.position = value; break;
				case Kind.rotate: transform.localRotation = Quaternion.Euler(value.x, value.y, value.z); break;
				default: transform.localScale = value; break;
			}
		}
	}

	private float Axis(string key, float current)
	{
		return _args.ContainsKey(key) ? Convert.ToSingle(_args[key]) : current;
	}

	private void Update()
	{
		_elapsed += Time.deltaTime;
		if (_elapsed < _delay)
			return;
		if (!_running)
		{
			// The start and any axis not given are read when the tween begins, after its delay.
			_running = true;
			_from = Current;
			if (_points == null)
				_points = new Vector3[] { new Vector3(Axis("x", _from.x), Axis("y", _from.y), Axis("z", _from.z)) };
		}
		float done = _time > 0 ? Math.Min((_elapsed - _delay) / _time, 1f) : 1f;
		float along = done * _points.Length;
		int leg = Math.Min((int)along, _points.Length - 1);
		Vector3 start = leg == 0 ? _from : _points[leg - 1];
		Current = start + (_points[leg] - start) * (along - leg);
		if (done >= 1f)
		{
			Current = _points[_points.Length - 1];
			enabled = false;
			Destroy(this);
		}
	}
}
