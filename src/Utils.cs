using UnityEngine;

// Design size is 800x480; positions and sizes are scaled to the real screen.
public static class Utils
{
	static float AspectFactor()
	{
		return (Screen.width / (float)Screen.height) / (800f / 480f);
	}

	public static float getX(float x)
	{
		return x * Screen.width / 800f;
	}

	public static float getY(float y)
	{
		return y * Screen.height / 480f;
	}

	// Stretches a 3D GUI object horizontally by the screen's aspect against 800/480.
	public static void makeMultiresObject(Transform t)
	{
		Vector3 s = t.localScale;
		t.localScale = new Vector3(s.x * AspectFactor(), s.y, s.z);
	}

	public static float getMultiObjPosX(float x)
	{
		return x * AspectFactor();
	}

	public static bool isInternetConnected()
	{
		return Application.internetReachability != NetworkReachability.NotReachable;
	}
}
