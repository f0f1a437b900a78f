// Stand-ins for the plug-ins the game calls and that can't be had here: the iTween tweening
// library (iTween, iTweenPath), the Detonator explosion asset, the sign-in and leaderboard
// service (GooglePlayCenterWrapper), analytics (FlurryAgent) and four ad SDKs (Heyzap,
// LeadBolt, StartApp, Chartboost). Tweens run for real each frame with linear easing; the
// services and ads print each call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { easeInOutElastic, easeInBack }

	string kind, oncomplete;
	Hashtable args;
	GameObject oncompletetarget;
	bool isLocal, begun, done;
	float delay, time, elapsed, fromAlpha, toAlpha;
	Vector3 from, to;
	int frame;

	public static Hashtable Hash(params object[] args)
	{
		var h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}
	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "move", args); }
	public static void FadeTo(GameObject target, Hashtable args) { Launch(target, "fade", args); }
	public static void ShakePosition(GameObject target, Hashtable args) { Launch(target, "shake", args); }

	static void Launch(GameObject target, string kind, Hashtable args)
	{
		iTween t = target.AddComponent<iTween>();
		t.kind = kind;
		t.args = args;
		t.delay = Number(args, "delay", 0);
		t.time = Number(args, "time", 1);
		t.isLocal = args.ContainsKey("islocal") && (bool)args["islocal"];
		t.oncomplete = args["oncomplete"] as string;
		t.oncompletetarget = args["oncompletetarget"] as GameObject ?? target;
	}
	static float Number(Hashtable args, string key, float value) { return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : value; }

	Vector3 Position { get { return isLocal ? transform.localPosition : transform.position; } set { if (isLocal) transform.localPosition = value; else transform.position = value; } }

	void Update()
	{
		elapsed += Time.deltaTime;
		if (done || elapsed < delay) return;
		if (!begun)
		{
			begun = true;
			from = to = Position;
			to = new Vector3(Number(args, "x", from.x), Number(args, "y", from.y), Number(args, "z", from.z));
			fromAlpha = renderer.material.color.a;
			toAlpha = Number(args, "amount", 0);
		}
		float p = time > 0 ? Mathf.Clamp01((elapsed - delay) / time) : 1;
		if (kind == "move") Position = Vector3.Lerp(from, to, p);
		// Shakes by flipping the sign of the x and y offset each frame at a linearly shrinking
		// size and ignores any z amount, where iTween's ShakePosition moves by random offsets on
		// all three axes.
		if (kind == "shake") Position = p < 1 ? from + new Vector3(Number(args, "x", 0), Number(args, "y", 0), 0) * (1 - p) * (frame++ % 2 == 0 ? 1 : -1) : from;
		if (kind == "fade") { Color c = renderer.material.color; c.a = fromAlpha + (toAlpha - fromAlpha) * p; renderer.material.color = c; }
		if (p < 1) return;
		done = true;
		// The message carries no argument: any oncompleteparams in the hash is ignored, unlike
		// iTween, which passes it along.
		if (oncomplete != null) oncompletetarget.SendMessage(oncomplete, SendMessageOptions.DontRequireReceiver);
		Destroy(this);
	}

	public static void PutOnPath(GameObject target, Vector3[] path, float percent) { target.transform.position = PointOnPath(path, percent); }

	/// <summary>The point at that fraction of the path's length, along straight segments.</summary>
	public static Vector3 PointOnPath(Vector3[] path, float percent)
	{
		// Straight segments only, where iTween's PointOnPath interpolates a curve through the
		// nodes, so here a point between two nodes lies on the chord.
		float total = 0;
		for (int i = 1; i < path.Length; i++) total += Vector3.Distance(path[i - 1], path[i]);
		float left = Mathf.Clamp01(percent) * total;
		for (int i = 1; i < path.Length; i++)
		{
			float d = Vector3.Distance(path[i - 1], path[i]);
			if (left <= d && d > 0) return Vector3.Lerp(path[i - 1], path[i], left / d);
			left -= d;
		}
		return path[path.Length - 1];
	}
}

/// <summary>A named path of nodes placed in the scene.</summary>
public class iTweenPath : MonoBehaviour
{
	public string pathName;
	public List<Vector3> nodes = new List<Vector3>();

	public static Vector3[] GetPath(string requestedName)
	{
		iTweenPath path = Engine.Live<iTweenPath>().FirstOrDefault(p => p.pathName == requestedName);
		return path == null ? null : path.nodes.ToArray();
	}
}

/// <summary>The explosion asset's force part: what the game sets on it.</summary>
public class DetonatorForce : MonoBehaviour
{
	public float power, radius;
}

/// <summary>Sign-in always succeeds here; leaderboards and achievements are printed.</summary>
public static class GooglePlayCenterWrapper
{
	public const string leaderboard_kill_board = "leaderboard_kill_board";
	public const string achievement_headshots_only = "achievement_headshots_only";
	public const string achievement_quick_mission = "achievement_quick_mission";

	static bool signedIn;
	public static event Action onSignInSucceededEvent;

	public static bool isSignedIn() { return signedIn; }
	public static void beginSignIn()
	{
		Console.WriteLine("GooglePlay: sign in");
		signedIn = true;
		if (onSignInSucceededEvent != null) onSignInSucceededEvent();
	}
	public static void showLeaderboard(string id) { Console.WriteLine("GooglePlay: show leaderboard " + id); }
	public static void showAcievements() { Console.WriteLine("GooglePlay: show achievements"); }
	public static void SubmitScore(string id, long score) { Console.WriteLine("GooglePlay: submit " + score + " to " + id); }
	public static void unlockAchievement(string id) { Console.WriteLine("GooglePlay: unlock " + id); }
}

public class FlurryAgent
{
	public static readonly FlurryAgent Instance = new FlurryAgent();
	public void logEvent(string eventName) { Console.WriteLine("Flurry: event " + eventName); }
	public void onEndSession() { Console.WriteLine("Flurry: end session"); }
}

public static class HZInterstitialAd
{
	public static void fetch() { Console.WriteLine("Heyzap: fetch"); }
	public static void show(string tag) { Console.WriteLine("Heyzap: show interstitial"); }
}

public static class LeadBoltAds
{
	public static void LoadAlert() { Console.WriteLine("LeadBolt: load alert"); }
}

namespace StartApp
{
	public static class StartAppWrapper
	{
		public static void loadAd() { Console.WriteLine("StartApp: load ad"); }
		public static void showAd(bool withDelay) { Console.WriteLine("StartApp: show ad"); }
	}
}

namespace Chartboost
{
	public static class CBBinding
	{
		public static void cacheInterstitial(string location) { Console.WriteLine("Chartboost: cache interstitial"); }
		public static void showInterstitial(string location) { Console.WriteLine("Chartboost: show interstitial"); }
	}
}
