using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts as a fresh run of the program: static state cleared, no saved
/// prefs, the host's scenes registered, and what the game prints captured.</summary>
public abstract class GameTest : IDisposable
{
	readonly TextWriter console = Console.Out;
	StringWriter output = new StringWriter();

	protected GameTest()
	{
		foreach (Type t in new[] { typeof(FPS).Assembly, typeof(Engine).Assembly }.SelectMany(a => a.GetTypes()).Where(t => !t.IsGenericTypeDefinition))
		{
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
			if (t.TypeInitializer != null) t.TypeInitializer.Invoke(null, null);
		}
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
