// The start: does Unity's part for the game's scripts and no more. It starts the PHP master-server
// stand-in, builds the scenes (Scenes.cs), runs the game instances frame by frame, feeds them the
// typed input and prints what each window shows. Commands: see README.md.
// Settings: MASTER_SERVER_PORT (default 8765); MASTER_SERVER=none points the game at a master server that is not there.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using PHPMasterServerStandIn;
using UnityEngine;

public class Host : IDisposable
{
	readonly TextWriter output;
	readonly PHPMasterServer master;

	public Host(TextWriter output, bool masterServer = true)
	{
		this.output = output;
		// Reset empties the instance list and clears Current and the frame count; the two hooks
		// let GameInstance.Load list this game's levels and build its scenes.
		GameInstance.Reset(output);
		GameInstance.Levels = Scenes.Levels;
		GameInstance.BuildScene = Scenes.Build;
		string port = Environment.GetEnvironmentVariable("MASTER_SERVER_PORT") ?? "8765";
		// This is set before any build, since BuildMenu copies it into PHPMasterServerConnect; a
		// MASTER_SERVER_PORT of 9000 points the game at port 9000 on the local machine.
		Scenes.MasterServerURL = "http://127.0.0.1:" + port + "/";
		if (masterServer && Environment.GetEnvironmentVariable("MASTER_SERVER") != "none")
			master = new PHPMasterServer(int.Parse(port));
	}

	public static void Main()
	{
		using (Host host = new Host(Console.Out))
			for (string line; (line = Console.ReadLine()) != null;)
				host.Run(line);
	}

	public void Dispose() => master?.Dispose();

	public void Run(string line)
	{
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		try
		{
			// Repeated spaces are dropped, and rest joins every word from the third on, so "a
			// click Join Game" gives "Join Game".
			if (w.Length > 0) Command(w, string.Join(" ", w.Skip(2)));
		}
		catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is InvalidOperationException)
		{
			output.WriteLine("? " + line + " (see README.md for the commands)");
		}
	}

	void Command(string[] w, string rest)
	{
		if (w[0] == "open")
		{
			// A second instance with the same name is added too, but later commands reach only the
			// first, since First stops at the first match.
			new GameInstance(w[1]).Load(Scenes.Levels[0]);
			return;
		}
		if (w[0] == "wait")
		{
			// Seconds become whole fixed frames: if fixedDeltaTime were 0.02, "wait 1" would run
			// 50 frames, and a wait under half a frame runs none.
			for (int n = (int)Math.Round(float.Parse(w[1], CultureInfo.InvariantCulture) / Time.fixedDeltaTime); n > 0; n--)
				GameInstance.RunFrame();
			return;
		}
		// After show, find and close the second word names the instance, otherwise the first word
		// does ("a click Play"); making it Current aims the stubbed Input, GUI and Network calls
		// at it.
		GameInstance i = GameInstance.Current = GameInstance.All.First(g => g.name == w[w[0] == "show" || w[0] == "find" || w[0] == "close" ? 1 : 0]);
		switch (w[0] == i.name ? w[1] : w[0])
		{
			case "close": Network.Disconnect(); GameInstance.All.Remove(i); break;
			case "show": Show(i); break;
			case "find": Describe(GameObject.Find(rest) ?? throw new InvalidOperationException(), ""); break;
			// click and type last until a GUI call consumes them or the next frame ends; press
			// lasts one frame, and hold lasts until release.
			case "click": i.click = rest; break;
			case "type": i.typed = rest; break;
			case "press": i.down.Add(w[2]); break;
			case "hold": i.held.Add(w[2]); break;
			case "release": i.held.Remove(w[2]); break;
			// The axis name is every word between the command and the last word, so "a axis Mouse
			// X 2.5" sets "Mouse X" to 2.5.
			case "axis": i.axes[string.Join(" ", w.Skip(2).SkipLast(1))] = float.Parse(w[w.Length - 1], CultureInfo.InvariantCulture); break;
			default: throw new FormatException();
		}
	}

	/// <summary>
	/// This prints what the last frame's OnGUI and OnRenderObject recorded, so before any wait no
	/// GUI lines show.
	/// </summary>
	void Show(GameInstance i)
	{
		Camera camera = Camera.main;
		output.WriteLine("== " + i.name + " (" + i.loadedLevel + ")");
		output.WriteLine(camera ? "camera: at " + camera.transform.position + " rotation " + camera.transform.eulerAngles + " fov " + camera.fov + " culling " + camera.cullingMask : "camera: none");
		foreach (string d in i.drawn) output.WriteLine(d);
		foreach (GameObject g in i.Active())
		{
			if (g.GetComponent(typeof(GUIText)) is GUIText text && text.enabled) output.WriteLine("guitext " + g.name + ": " + text.text?.Replace("\n", " "));
			if (g.GetComponent(typeof(GUITexture)) is GUITexture texture && texture.enabled) output.WriteLine("guitexture " + g.name + ": " + texture.texture?.name);
			if (g.GetComponent(typeof(TextMesh)) is TextMesh tag && ((Renderer)g.GetComponent(typeof(Renderer))).enabled) output.WriteLine("name tag " + tag.text + " at " + g.transform.position);
		}
		foreach (var lines in i.lines.GroupBy(l => l.color.ToString())) output.WriteLine("lines: " + lines.Count() + " " + lines.Key);
	}

	void Describe(GameObject g, string indent)
	{
		output.WriteLine(indent + g.name + " at " + g.transform.position + " rotation " + g.transform.eulerAngles + (g.activeSelf ? "" : " (inactive)"));
		// The Transform is skipped. A disabled Behaviour matches first and shows only (disabled),
		// while a Renderer shows its own enabled flag as (hidden).
		foreach (Component c in g.components.Where(c => !(c is Transform)))
			output.WriteLine(indent + "  " + c.GetType().Name + c switch
			{
				Behaviour b when !b.enabled => " (disabled)",
				Renderer r => " material " + r.material?.name + (r.enabled ? "" : " (hidden)"),
				Rigidbody r => " velocity " + r.velocity,
				MeshFilter f => " heights " + f.mesh.bounds.min.y.ToString("F2") + " to " + f.mesh.bounds.max.y.ToString("F2"),
				_ => "",
			});
		foreach (Transform child in g.transform) Describe(child.gameObject, indent + "  ");
	}
}
