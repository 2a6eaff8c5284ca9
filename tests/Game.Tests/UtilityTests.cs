/*
 * Checks helpers that need no login; the class derives from SceneTest and never boots. It covers
 * integers stored with an offset, Catmull-Rom spline and envelope interpolation, the log pipeline
 * and log console, and job timing against server time. It also covers the spiral numbering of
 * world coordinates. Some tests read private fields through reflection to see stored state the
 * public API hides.
 */
using System.Collections;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

public class UtilityTests : SceneTest
{
	[Fact]
	public void SecureNumbersReadBackWhatWasWrittenButStoreItOffset()
	{
		// A fixed seed makes the random offsets the same on each run.
		UnityEngine.Random.InitState(7);
		SecureInt i = new SecureInt();
		SecureUInt u = new SecureUInt();
		Assert.Equal(0, i.val);
		i.val = -12345;
		u.val = uint.MaxValue - 3;
		Assert.Equal(-12345, i.val);
		Assert.Equal(uint.MaxValue - 3, u.val);
		// Reflection reads the stored field, which must differ from the value read back.
		Assert.NotEqual(-12345, typeof(SecureInt).GetField("mValue", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(i));
		Assert.NotEqual(uint.MaxValue - 3, typeof(SecureUInt).GetField("mValue", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(u));
	}

	[Fact]
	public void SplineReturnsTheCatmullRomPointOfTheSegment()
	{
		CRSpline spline = new CRSpline();
		spline.AddSplinePoint(new Vector3(0, 0, 0));
		spline.AddSplinePoint(new Vector3(1, 0, 0));
		spline.AddSplinePoint(new Vector3(2, 1, 0));
		spline.AddSplinePoint(new Vector3(3, 1, 0));
		// The three segments share 0..1: t = 0.6 is 0.8 into the second one, t = 0.9 is 0.7 into the
		// last one, whose last point is its own neighbour.
		Vector3 p = spline.GetInterpolatedSplinePoint(0.6f);
		// t = 0.6 gives 1.8, so segment 1 at u = 0.8 between (1,0) and (2,1), with neighbours
		// (0,0) and (3,1). Then y = 0.5(u + 3u² - 2u³) = 0.5(0.8 + 1.92 - 1.024) = 0.848, and x
		// moves linearly, 1 + u = 1.8.
		Assert.Equal(1.8f, p.x, 3);
		Assert.Equal(0.848f, p.y, 3);
		// At u = 0.7 between (2,1) and (3,1), with (3,1) repeated: x = 0.5(4 + 2u + u² - u³) =
		// 0.5(4 + 1.4 + 0.49 - 0.343) = 2.7735.
		Assert.Equal(2.7735f, spline.GetInterpolatedSplinePoint(0.9f).x, 2);
		Assert.Equal(new Vector3(0, 0, 0), spline.GetInterpolatedSplinePoint(0f));
		Assert.Equal(new Vector3(3, 1, 0), spline.GetInterpolatedSplinePoint(1f));
	}

	[Fact]
	public void EnvelopeInterpolatesBetweenKeyframesAndIsZeroOutside()
	{
		EnvelopeGraph graph = new EnvelopeGraph();
		graph.AddItem(new Vector2(0, 0));
		graph.AddItem(new Vector2(10, 1));
		graph.AddItem(new Vector2(20, 0));
		// 2.5 is a quarter of the way from (0,0) to (10,1), which gives 0.25; 15 is halfway down
		// to (20,0), which gives 0.5.
		Assert.Equal(0.25f, graph.GetValue(2.5f), 4);
		Assert.Equal(0.5f, graph.GetValue(15f), 4);
		// 25 lies past the last keyframe.
		Assert.Equal(0f, graph.GetValue(25f));

		CRSpline spline = new CRSpline();
		spline.AddSplinePoint(new Vector3(0, 0, 0));
		spline.AddSplinePoint(new Vector3(8, 0, 0));
		graph.SetSpline(spline);
		// The value 0.25 becomes the spline parameter; the x of the spline point is returned.
		Assert.Equal(spline.GetInterpolatedSplinePoint(0.25f).x, graph.GetValue(2.5f), 4);
	}

	[Fact]
	public void LogPipelineWritesTheFileAndKeepsTheListAsItsModeSays()
	{
		LogPipeline.Startup(LogPipeline.LogTarget.All);
		// The file exists as soon as Startup runs, before any message is logged.
		string file = Directory.GetFiles(Application.persistentDataPath + LogPipeline.FileFolder, LogPipeline.GenerateFileName())[0];
		LogPipeline.Log(new string('a', 120), "", LogType.Warning);
		LogPipeline.Log("boom", "at Main()", LogType.Exception);
		// The title keeps only the first 100 of the 120 characters, while the file still gets the
		// whole message.
		Assert.Equal(100, LogPipeline.logs[0].logTitle.Length);
		Assert.Equal("boom", LogPipeline.logs[1].logString);
		LogPipeline.Terminate();
		Assert.Null(LogPipeline.logs);
		// Each entry is its type in brackets followed by the message; an exception's stack trace
		// follows on a line of its own.
		Assert.Equal("[Warning]" + new string('a', 120) + "\n[Exception]boom\nat Main()\n", File.ReadAllText(file).Replace("\r", ""));

		LogPipeline.Startup(LogPipeline.LogTarget.Console);
		LogPipeline.Log("only in memory", "", LogType.Log);
		// Console target: no file is written, but the list still keeps messages.
		Assert.False(LogPipeline.IsFileMode);
		Assert.Single(LogPipeline.logs);
		LogPipeline.Terminate();
	}

	[Fact]
	public void LogConsoleTakesTheLoggerSettingsAndSurvivesSceneLoads()
	{
		D.Level = 3;
		D.Filter = "net";
		LogConsole console = new GameObject("LogConsole").AddComponent<LogConsole>();
		D.Level = 4;
		D.Filter = null;
		// The console copied D.Level when it was created; the later change to 4 does not reach it.
		Assert.Equal(3, typeof(LogConsole).GetField("_logLevel", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(console));
		GameObject other = new GameObject("SceneObject");
		// Registers an empty scene so a scene load can run.
		EngineLoop.RegisterScene("Next", () => { });
		Application.LoadLevel("Next");
		Frames(1);
		Assert.True(console);
		// The load destroys the plain scene object while the console survives it.
		Assert.False(other);
	}

	[Fact]
	public void JobCountsDownAgainstServerTimeAndReadsItsPayload()
	{
		NetServerTime.inst.SetServerTime(1000);
		Job job = new Job();
		bool finished = false;
		job.Reset(JobEvent.JOB_RESEARCH, 900, 1100, () => finished = true, 5);
		// Server time 1000 against a job from 900 to 1100: 100 seconds left of 200.
		Assert.Equal(100, job.LeftTime());
		Assert.Equal(200, job.Duration());
		Frames(60);
		// Sixty frames move server time two seconds: 100 - 2 = 98.
		Assert.Equal(98, job.LeftTime());
		Assert.True(job.Speedup(50));
		Assert.Equal(48, job.LeftTime());
		// Only the end changes, to 990; server time is now 1002, so the job is finished, 12
		// seconds past.
		job.Reset(0, 990);
		Assert.Equal(900, job.StartTime());
		Assert.True(job.IsFinished());
		Assert.False(job.Speedup(10));
		// The finish callback has not run.
		Assert.False(finished);

		Assert.Equal(-1, job.RallyID);
		// The helped flag and the rally id come as strings and are parsed; the march id comes as a
		// number.
		job.Data = new Hashtable { { "helped", "true" }, { "march_id", 42 }, { "rally_id", "7" } };
		Assert.True(job.IsHelped());
		Assert.Equal(42, job.MarchID);
		Assert.Equal(7, job.RallyID);
		// TimeLeft is 990 - 1002 = -12.
		Assert.Equal("[Job ID=5] Event=JOB_RESEARCH, TimeLeft=-12", job.ToString());
	}

	[Fact]
	public void HelixNumbersTheSpiralBothWays()
	{
		Assert.Equal(1, HelixArrayCalaculater.GetIndex(0, 0));
		Assert.Equal(2, HelixArrayCalaculater.GetIndex(1, 0));
		Assert.Equal(9, HelixArrayCalaculater.GetIndex(1, 1));
		// Corner (k, k) closes ring k and gets (2k + 1)²: 9 for k = 1 and 25 for k = 2.
		Assert.Equal(25, HelixArrayCalaculater.GetIndex(2, 2));
		// Over the 7 by 7 square around the origin, turning an index back into a coordinate must
		// undo GetIndex.
		for (int x = -3; x <= 3; x++)
		{
			for (int y = -3; y <= 3; y++)
			{
				WorldCoordinate c = HelixArrayCalaculater.GetCoordinate(HelixArrayCalaculater.GetIndex(x, y));
				Assert.Equal((x, y), (c.X, c.Y));
			}
		}
	}
}
