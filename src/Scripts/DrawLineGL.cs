using UnityEngine;
using System.Collections.Generic;

//## Script qui garde les lignes demandees par Bullet (trajectoire des balles) pendant leur duree,
//## et les dessine avec GL a chaque frame

[System.Serializable]
public class DrawLineGL : MonoBehaviour {

	[System.Serializable]
	public class Line {
		public Vector3 start;
		public Vector3 end;
		public Color color;
		public float endTime;
	}

	public List<Line> lines = new List<Line>();

	//## Ajoute une ligne pour "duration" secondes, sur l'objet "DrawLineGL" de la scene (cree au besoin)
	public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) {
		GameObject drawer = GameObject.Find("DrawLineGL");
		if (!drawer) {
			drawer = new GameObject("DrawLineGL");
			drawer.AddComponent(typeof(DrawLineGL));
		}
		Line line = new Line();
		line.start = start;
		line.end = end;
		line.color = color;
		line.endTime = Time.time + duration;
		((DrawLineGL)drawer.GetComponent(typeof(DrawLineGL))).lines.Add(line);
	}

	public virtual void OnRenderObject() {
		lines.RemoveAll(l => l.endTime < Time.time);
		GL.Begin(GL.LINES);
		foreach (Line l in lines) {
			GL.Color(l.color);
			GL.Vertex(l.start);
			GL.Vertex(l.end);
		}
		GL.End();
	}
}
