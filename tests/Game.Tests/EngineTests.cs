/*
 * Pins the engine host behaviour the game code relies on. It covers script callback order,
 * deferred destruction, coroutines driven by scaled simulated time, path lookups that build prefab
 * objects, copies with internal references remapped, and clicks gated by interactable and active
 * state. xUnit builds a new instance per fact, so the constructor resets the host and clears the
 * shared Log each time. Recorder appends each lifecycle callback's name to Log, and facts compare
 * Log with the expected sequence.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in's rules the game's jobs rest on.
public class EngineTests
{
	/// <summary>
	/// It is static so Recorder instances, which the host creates, can reach it without a
	/// reference.
	/// </summary>
	public static readonly List<string> Log = new List<string>();

	public class Recorder : MonoBehaviour
	{
		public Text label;
		void Awake() => Log.Add("Awake");
		void OnEnable() => Log.Add("OnEnable");
		void Start() => Log.Add("Start");
		void Update() => Log.Add("Update");
		void LateUpdate() => Log.Add("LateUpdate");
		void OnDisable() => Log.Add("OnDisable");
		void OnDestroy() => Log.Add("OnDestroy");
	}

	public EngineTests()
	{
		// Every fact shares the same fixed temp subfolder as its persistent folder.
		EngineHost.Reset(System.IO.Path.GetTempPath(), System.IO.Path.Combine(System.IO.Path.GetTempPath(), "engine-tests"));
		Log.Clear();
	}

	[Fact]
	public void ScriptsRunInUnitysOrderAndDestroyWaitsForTheEndOfTheFrame()
	{
		var go = new GameObject("A");
		// A Recorder added while the object is inactive receives nothing, not even Awake, until
		// the object is activated.
		go.SetActive(false);
		var r = go.AddComponent<Recorder>();
		Assert.Empty(Log);
		go.SetActive(true);
		// Start runs before the first Update of the first tick, so two ticks give two
		// Update/LateUpdate pairs.
		EngineHost.Tick(0.1f);
		EngineHost.Tick(0.1f);
		// Destroy only marks the object, and it still compares non-null. The next tick runs one
		// more Update/LateUpdate before OnDisable and OnDestroy.
		Object.Destroy(go);
		Assert.True(go != null);
		EngineHost.Tick(0.1f);
		Assert.Equal(new[] { "Awake", "OnEnable", "Start", "Update", "LateUpdate", "Update", "LateUpdate",
			"Update", "LateUpdate", "OnDisable", "OnDestroy" }, Log);
		// Once destroyed, both the object and its component compare equal to null and convert to
		// false.
		Assert.True(go == null && r == null && !r);
	}

	/// <summary>
	/// Walks the yield kinds. null waits one frame and WaitForSeconds waits on scaled time. A
	/// nested enumerator runs to its end before the outer one resumes. The final ten-second wait
	/// must be cut off by deactivation.
	/// </summary>
	IEnumerator Steps()
	{
		Log.Add("begin");
		yield return null;
		Log.Add("next frame");
		yield return new WaitForSeconds(1);
		Log.Add("after 1s at " + Time.time);
		yield return Nested();
		Log.Add("after nested");
		yield return new WaitForSeconds(10);
		Log.Add("never");
	}
	IEnumerator Nested()
	{
		yield return new WaitForEndOfFrame();
		Log.Add("nested");
	}

	[Fact]
	public void CoroutinesWaitOnSimulatedTimeAndStopWithTheirObject()
	{
		var host = new GameObject("Host").AddComponent<MonoBehaviour>();
		// StartCoroutine runs up to the first yield at once, so "begin" is logged before any tick.
		host.StartCoroutine(Steps());
		Assert.Equal(new[] { "begin" }, Log);
		EngineHost.Tick(0.25f);
		Assert.Equal("next frame", Log[^1]);
		// From here each 0.25 s tick advances scaled time by 0.5. The 1 s wait started at 0.25
		// therefore ends after two ticks, at 1.25.
		Time.timeScale = 2;
		Assert.True(EngineHost.RunUntil(() => Log.Contains("after nested"), 10, 0.25f));
		Assert.Equal(new[] { "begin", "next frame", "after 1s at 1.25", "nested", "after nested" }, Log);
		// Deactivating stops the host's coroutines and reactivating does not restart them. The
		// following 200 ticks (100 scaled seconds) are far past the ten-second wait, yet "never"
		// stays absent.
		host.gameObject.SetActive(false);
		host.gameObject.SetActive(true);
		EngineHost.RunUntil(() => false, 200, 0.25f);
		Assert.DoesNotContain("never", Log);
	}

	[Fact]
	public void LookupsCreateThePrefabsObjectsButNeverAScript()
	{
		var root = new GameObject("UIRoot");
		var btn = root.transform.Find("Panel/BtnOk");
		// All three lookup routes return the same instance, so a path names exactly one object.
		Assert.Same(btn.gameObject, EngineHost.Find("UIRoot/Panel/BtnOk"));
		Assert.Same(btn, root.transform.FindChild("Panel/BtnOk"));
		Assert.Same(btn.gameObject, GameObject.Find("UIRoot/Panel/BtnOk"));
		// A path the prefab lacks yields null instead of creating an empty object.
		Assert.Null(EngineHost.Find("UIRoot/Panel/Other"));
		Assert.NotNull(btn.GetComponent<Text>());
		Assert.Null(btn.GetComponent<Recorder>());

		// A copy's references into its own hierarchy point at the copy's objects.
		var r = btn.gameObject.AddComponent<Recorder>();
		r.label = btn.Find("Label").GetComponent<Text>();
		r.label.text = "OK";
		// Instantiate remaps label to the copy's own Label, and the text set beforehand comes
		// along.
		var copy = Object.Instantiate(btn.gameObject);
		var cr = copy.GetComponent<Recorder>();
		Assert.Same(copy.transform.Find("Label").GetComponent<Text>(), cr.label);
		Assert.Equal("OK", cr.label.text);
	}

	[Fact]
	public void AClickReachesAButtonOnlyWhenItIsInteractableAndActive()
	{
		int clicks = 0;
		// No object is created first here: GameObject.Find alone builds UIRoot/Panel/BtnOk.
		var button = GameObject.Find("UIRoot/Panel/BtnOk").GetComponent<Button>();
		button.onClick.AddListener(() => clicks++);
		button.transform.Find("Text").GetComponent<Text>().text = "OK";
		// A click on a child reaches the button above it and returns true. This is the only click
		// that gets counted.
		Assert.True(EngineHost.Click("UIRoot/Panel/BtnOk/Text"));
		button.interactable = false;
		EngineHost.Click("UIRoot/Panel/BtnOk");
		button.interactable = true;
		button.transform.parent.gameObject.SetActive(false);
		// With an inactive parent, Click returns false even though the button is interactable
		// again.
		Assert.False(EngineHost.Click("UIRoot/Panel/BtnOk"));
		Assert.Equal(1, clicks);
		button.transform.parent.gameObject.SetActive(true);
		// Tree renders each object as its name, two spaces and its components, with a Text's
		// content shown in quotes.
		Assert.Contains("BtnOk  Button", EngineHost.Tree("UIRoot"));
		Assert.Contains("Text  Text:\"OK\"", EngineHost.Tree());

		// Input is handled as a frame of its own: what a click destroys is gone when it returns.
		button.onClick.AddListener(() => Object.Destroy(button.transform.parent.gameObject));
		EngineHost.Click("UIRoot/Panel/BtnOk");
		Assert.Null(EngineHost.Find("UIRoot/Panel"));
	}
}
