/*
 * Draws a time bar that shrinks in OnGUI and tracks level time for callers. Elapsed time is
 * Time.timeSinceLevelLoad minus start minus the summed paused_seconds. Pause and Resume add paused
 * spans, Increment and Decrement shift start, and Toggle reports when each timeDelay interval has
 * passed. Call StartTime before reading the timer: the time fields start at -1, and the bar only
 * shrinks while isStarted is true.
 */
using UnityEngine;

public class GameTimer : MonoBehaviour 
{
	private bool isStarted = false;
	public  bool isPaused  = false;
	
	private float timeDelay;
	private float widthPerSecond;
	
	public Texture2D texture_gameplay_timebar_clock;
	public Texture2D texture_gameplay_timebar;
	public Texture2D texture_gameplay_timerbar_back;

	private Rect  timebar_rect;
	
	void Awake()
	{
		texture_gameplay_timebar_clock = (Texture2D)Resources.Load("GamePlay/timebar_clock", typeof(Texture2D));
		texture_gameplay_timebar = (Texture2D)Resources.Load("GamePlay/timebar", typeof(Texture2D));
		texture_gameplay_timerbar_back = (Texture2D)Resources.Load("GamePlay/timebar_back", typeof(Texture2D));
	
		// The bar rect starts at full width. DrawTimeBar changes only its width, and ResetTime
		// restores it to full.
		timebar_rect = new Rect(Utils.getX(525), Utils.getY(25), Utils.getX(texture_gameplay_timebar.width), Utils.getY(texture_gameplay_timebar.height));
		
	}
	
	public void  ResetTime()
	{
		timebar_rect.width = Utils.getX(texture_gameplay_timebar.width);
		start = Time.timeSinceLevelLoad;
	}
	
	void OnGUI()
	{
		      GUI.depth = 2;
		
		      // Drawn in order: the back plate first, then the bar over it, then the clock on top.
		      DrawBackground(520,20, texture_gameplay_timerbar_back, -5, -5);  
		      DrawTimeBar (525,25, texture_gameplay_timebar, -5, -5);
              DrawBackground(445,0, texture_gameplay_timebar_clock, -10, -10);
	}
	
	void  DrawBackground(float x, float y, Texture2D texture_, float offsetX, float offsetY)
	{
		      offsetX = (texture_.width * (offsetX/ 100));
		      offsetY = (texture_.height *(offsetY/ 100));
		      GUI.DrawTexture(new Rect(Utils.getX(x), Utils.getY(y), Utils.getX(texture_.width) , Utils.getY(texture_.height +offsetY)), texture_ );
	}
	
	void  DrawTimeBar(float x, float y, Texture2D texture_, float offsetX, float offsetY)
	{
		      offsetX = (Utils.getX(texture_.width)* (offsetX/ 100));
		      offsetY = (Utils.getY(texture_.height) *(offsetY/ 100));
		     
		      if (!isPaused && isStarted)
		      {
		           // widthPerSecond is set by SetTimeDuration. Until that call it is 0 and the bar
		           // stays full. Example: bar 200 wide with duration 50 gives widthPerSecond 4, so
		           // after 10 unpaused seconds the width is getX(200) - getX(4)*10.
		           timebar_rect.width = (Utils.getX(texture_gameplay_timebar.width)) - (Utils.getX(widthPerSecond) * (float)(Time.timeSinceLevelLoad - start - paused_seconds));
		      }
		      
		      GUI.DrawTexture(timebar_rect, texture_ );           
	}
    
	
	/// <summary>
	/// All of these hold level times in seconds. Each stays at -1 until reset sets it.
	/// </summary>
	private double start = -1;
	private double startTime = -1;
	private double seconds = -1;
    private double start_paused_seconds = -1;
	private double paused_seconds = -1;
	
	public void reset() 
	{
		ResetTime () ;
		isStarted = false;
		isPaused = false;
		start_paused_seconds = 0;
		paused_seconds = 0;
		start = Time.timeSinceLevelLoad;
		startTime = 0;
	}
	
	public void StartTime() 
	{
		reset();
		startTime = 0;
		start = Time.timeSinceLevelLoad;
		isStarted = true;
	}
	/// <summary>
	/// Records when the pause began. Resume adds that span to paused_seconds, so each Resume must
	/// follow a Pause.
	/// </summary>
	public void Pause() 
	{
		start_paused_seconds = Time.timeSinceLevelLoad;
		isPaused = true;
	}
	public void Resume() 
	{
		isPaused = false;
		paused_seconds += (Time.timeSinceLevelLoad - start_paused_seconds);
	}
	
	public void SetTimeDuration(float t) 
	{
		timeDelay = t;
	    // t must be above zero. With 0 the quotient is infinite.
	    widthPerSecond = (texture_gameplay_timebar.width/ timeDelay);
	}

	
	/// <summary>
	/// Moves start later, which lowers elapsed time by t. If start passes the current level time,
	/// the timer resets and stops.
	/// </summary>
	public void Increment(float t) 
	{
		start += t;
		if (start > Time.timeSinceLevelLoad) 
		{
			reset();
		}
	}
	
	/// <summary>
	/// Moves start earlier, which raises elapsed time by t. A start below 0 resets and stops the
	/// timer: start 3 with t 5 gives -2 and a reset.
	/// </summary>
	public void Decrement(float t) 
	{
		start -= t;
		if (start < 0) 
		{
			reset();
		}
	}
	
	/// <summary>
	/// While paused, returns the value cached by the last unpaused call to this method or to
	/// Toggle, truncated toward zero.
	/// </summary>
	public int GetElapsedTime() 
	{
		if (!isPaused) 
		{
			seconds = (Time.timeSinceLevelLoad - start - paused_seconds);
			return (int)seconds;
		}
		else 
		{
			return (int) seconds;
		}
	}

	/// <summary>
	/// Returns true once per timeDelay of unpaused time. startTime holds the elapsed value at the
	/// last true. With timeDelay 5: elapsed 5.2 gives true, 9.0 gives false (3.8 since then), and
	/// 10.3 gives true.
	/// </summary>
	public bool Toggle() 
	{
		if (!isPaused) 
		{
			seconds = (Time.timeSinceLevelLoad - start - paused_seconds);
			if ((seconds - startTime) >= timeDelay) 
			{
				startTime = seconds;
				return true;
			}
			return false;
		}
		return false;
	}
}
