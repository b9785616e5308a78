/*
 * xUnit tests for the PriveTro Data, Search and StringHandling helpers. The Data tests give each
 * test instance its own temporary file and delete it on dispose. The Search tests call
 * Engine.Reset and then build a small tagged scene before every test. All three classes join the
 * "Engine" collection, so xUnit runs them one after another instead of in parallel.
 */
using System;
using System.Collections.Generic;
using System.IO;
using PriveTro;
using UnityEngine;
using Xunit;

// PriveTro.Data on temp files (Data logs through Debug.Log, so it joins the engine collection).
[Collection("Engine")]
public class DataTests : IDisposable
{
	/// <summary>
	/// xUnit builds a new instance for each test, so every test gets its own path, and
	/// GetRandomFileName only names the file without creating it.
	/// </summary>
	readonly string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

	/// <summary>
	/// File.Delete does not throw when the file is absent, so tests that never create the file
	/// still dispose cleanly.
	/// </summary>
	public void Dispose() { File.Delete(path); }

	[Fact]
	public void SaveIntoMissingFileMakes20LinesAndWritesTheLine()
	{
		Data.Save(path, "hi", 3);
		string[] lines = File.ReadAllLines(path);
		Assert.Equal(20, lines.Length);
		Assert.Equal("hi", lines[2]);
		// Overwriting the written line lets the next check prove that the other 19 lines are all
		// filler.
		lines[2] = "N/A";
		Assert.All(lines, l => Assert.Equal("N/A", l));
	}

	[Theory]
	[InlineData(2, new[] { "a", "x", "c" })]
	[InlineData(4, new[] { "a", "b", "c" })]
	public void SaveIntoExistingFileReplacesOnlyALineInRange(int line, string[] expected)
	{
		File.WriteAllLines(path, new[] { "a", "b", "c" });
		Data.Save(path, "x", line);
		Assert.Equal(expected, File.ReadAllLines(path));
	}

	[Theory]
	[InlineData(2, "b")]
	[InlineData(3, "")]
	public void LoadStringReadsA1BasedLineOrEmpty(int line, string expected)
	{
		File.WriteAllLines(path, new[] { "a", "b" });
		Assert.Equal(expected, Data.LoadString(path, line));
	}

	[Fact]
	public void LoadFloatAndLoadStringArray()
	{
		// The float is written with ToString so its text matches what the current culture parses
		// back.
		File.WriteAllLines(path, new[] { "x", 2.5f.ToString() });
		Assert.Equal(2.5f, Data.LoadFloat(path, 2));
		Assert.Equal(new[] { "x", 2.5f.ToString() }, Data.LoadStringArray(path));
	}
}

// PriveTro.Search over scene objects.
[Collection("Engine")]
public class SearchTests
{
	GameObject from, far, near, left;

	/// <summary>
	/// Every object sits on the x axis, so the distances from "from" at the origin are 2 for near,
	/// 3 for left and 5 for far.
	/// </summary>
	public SearchTests()
	{
		Engine.Reset();
		from = new GameObject("from");
		far = Make("far", "Player", 5);
		near = Make("near", "Player", 2);
		left = Make("left", "Player", -3);
	}

	static GameObject Make(string name, string tag, float x)
	{
		GameObject g = new GameObject(name);
		g.tag = tag;
		g.transform.position = new Vector3(x, 0, 0);
		return g;
	}

	[Fact]
	public void NearestWithAndWithoutDistance()
	{
		float distance;
		Assert.Same(near, Search.ClosestGameObject(from.transform, "Player"));
		Assert.Same(near, Search.ClosestGameObject(from.transform, "Player", out distance));
		Assert.Equal(2f, distance, 4);
		// From x = -9, left is 6 away, near 11 and far 14.
		Assert.Same(left, Search.ClosestGameObject(new Vector3(-9, 0, 0), "Player"));
		// A null entry is skipped rather than measured.
		Assert.Same(left, Search.ClosestGameObject(from.transform, new[] { far, null, left }));
		Assert.Same(left, Search.ClosestGameObject(new Vector3(-1, 0, 0), new List<GameObject> { far, left }));
		// The positions come back sorted by distance from the origin: 2, 3, then 5.
		Assert.Equal(new[] { near.transform.position, left.transform.position, far.transform.position },
			Search.ClosestGameObjects(Vector3.zero, "Player"));
	}

	[Fact]
	public void ExcludingAndSeveralTags()
	{
		// With near excluded, left at 3 beats far at 5.
		Assert.Same(left, Search.ClosestGameObject(from.transform, "Player", near));
		Assert.Same(left, Search.ClosestGameObject(from.transform, new List<GameObject> { near, far, left }, near));
		GameObject ball = Make("ball", "Ball", 1);
		// Ball at x = 1 is nearest once near is excluded, and excluding ball brings near back.
		Assert.Same(ball, Search.ClosestGameObject(from.transform, new[] { "Player", "Ball" }, near));
		Assert.Same(near, Search.ClosestGameObject(from.transform, new[] { "Player", "Ball" }, ball));
	}

	[Fact]
	public void Farthest()
	{
		Assert.Same(far, Search.FurthestGameObject(Vector3.zero, "Player"));
		// From x = 4, far is 1 away and near is 2, but left is 7, so left is the furthest.
		Assert.Same(left, Search.FurthestGameObject(new Vector3(4, 0, 0), "Player"));
	}

	[Fact]
	public void NoneFound()
	{
		// Starting at 1 proves that a miss sets the out value to 0.
		float distance = 1;
		Assert.Null(Search.ClosestGameObject(from.transform, "None", out distance));
		Assert.Equal(0f, distance);
		Assert.Null(Search.ClosestGameObject(from.transform, "None"));
		Assert.Null(Search.ClosestGameObject(Vector3.zero, "None"));
		Assert.Null(Search.ClosestGameObjects(Vector3.zero, "None"));
		Assert.Null(Search.FurthestGameObject(Vector3.zero, "None"));
		Assert.Null(Search.ClosestGameObject(from.transform, new GameObject[] { null }));
		Assert.Null(Search.ClosestGameObject(from.transform, new string[0], near));
	}

	/// <summary>
	/// Each row gives the index of 3 in {1, 3, 5} as 1, and the index reported for a miss as 0.
	/// </summary>
	[Theory]
	[InlineData(3, true, 1)]
	[InlineData(9, false, 0)]
	public void StateCheckInts(int value, bool found, int index)
	{
		int at;
		Assert.Equal(found, Search.StateCheck(new[] { 1, 3, 5 }, value));
		Assert.Equal(found, Search.StateCheck(new[] { 1, 3, 5 }, value, out at));
		Assert.Equal(index, at);
	}

	[Fact]
	public void StateCheckOtherTypes()
	{
		object o = "x";
		Assert.True(Search.StateCheck(new[] { 1f, 2.5f }, 2.5f));
		Assert.False(Search.StateCheck(new[] { 1f, 2.5f }, 2f));
		Assert.True(Search.StateCheck(new[] { false, true }, true));
		Assert.False(Search.StateCheck(new[] { false }, true));
		Assert.True(Search.StateCheck(new[] { Vector3.zero, new Vector3(1, 2, 3) }, new Vector3(1, 2, 3)));
		Assert.False(Search.StateCheck(new[] { Vector3.zero }, new Vector3(1, 2, 3)));
		Assert.True(Search.StateCheck(new[] { 1, o }, o));
		Assert.False(Search.StateCheck(new object[] { 1 }, 2));
	}
}

// PriveTro.StringHandling.ArrayToString.
[Collection("Engine")]
public class StringHandlingTests
{
	[Fact]
	public void TextOfEachArrayType()
	{
		Engine.Reset();
		Vector3 a = new Vector3(1, 2, 3), b = Vector3.zero;
		Assert.Equal("{ 1, 2 }", StringHandling.ArrayToString(new[] { 1, 2 }));
		Assert.Equal("{ True, False }", StringHandling.ArrayToString(new[] { true, false }));
		Assert.Equal("{ 3, " + 0.5f + " }", StringHandling.ArrayToString(new[] { 3f, 0.5f }));
		Assert.Equal("{ a, 7 }", StringHandling.ArrayToString(new object[] { "a", 7 }));
		Assert.Equal("{ " + a + ", " + b + " }", StringHandling.ArrayToString(new[] { a, b }));
		Assert.Equal("{ p, q }", StringHandling.ArrayToString(new[] { new GameObject("p"), new GameObject("q") }));
	}

	[Fact]
	public void EmptyArrayIsClosedToo()
	{
		// An empty array still gets both braces, with a single space between them.
		Assert.Equal("{ }", StringHandling.ArrayToString(new int[0]));
		Assert.Equal("{ }", StringHandling.ArrayToString(new GameObject[0]));
	}
}
