using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts as a fresh run of the program: static state as at start, no saved
/// prefs, the host's scenes registered, and what the game prints captured.</summary>
public abstract class GameTest : IDisposable
{
	readonly TextWriter console = Console.Out;
	StringWriter output = new StringWriter();

	// The static fields as the program starts, put back before each test.
	static readonly FieldInfo[] statics = new[] { typeof(FPS).Assembly, typeof(Engine).Assembly, typeof(Host).Assembly }.SelectMany(a => a.GetTypes())
		.Where(t => !t.IsGenericTypeDefinition).SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
		.Where(f => !f.IsLiteral && !f.IsInitOnly).ToArray();
	static readonly object[] initial = statics.Select(f => f.GetValue(null)).ToArray();

	protected GameTest()
	{
		for (int i = 0; i < statics.Length; i++) statics[i].SetValue(null, initial[i]);
		Engine.Reset();
		PlayerPrefs.file = Path.GetTempFileName();
		Scenes.Register();
		Console.SetOut(output);
	}

	public void Dispose()
	{
		Console.SetOut(console);
		File.Delete(PlayerPrefs.file);
	}

	/// <summary>Runs host commands, one a line, and returns what they printed.</summary>
	protected string Run(params string[] commands)
	{
		output.GetStringBuilder().Clear();
		foreach (string c in commands) Host.Run(c);
		return output.ToString();
	}

	protected static GameObject Obj(string name) { return Engine.FindAny(name); }
	protected static T Get<T>(string name) { return Engine.FindAny(name).GetComponent<T>(); }
	protected static string Text(string name) { return Get<TextMesh>(name).text; }
}
