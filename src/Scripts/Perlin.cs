using UnityEngine;

//## Bruit de Perlin en 3 dimensions (bruit de gradient), utilise par CrumpleMesh pour faire onduler la mer
//## Le bruit est continu, vaut entre -1 et 1, et donne toujours la meme valeur pour le meme point

[System.Serializable]
public class Perlin {
	private int[] p = new int[512];

	//## Table de permutation, melangee toujours de la meme facon
	public Perlin() {
		System.Random random = new System.Random(0);
		int[] perm = new int[256];
		for (int i = 0; i < 256; i++)
			perm[i] = i;
		for (int i = 255; i > 0; i--) {
			int j = random.Next(i + 1);
			int t = perm[i];
			perm[i] = perm[j];
			perm[j] = t;
		}
		for (int i = 0; i < 512; i++)
			p[i] = perm[i & 255];
	}

	public virtual float Noise(float x, float y, float z) {
		int X = Mathf.FloorToInt(x) & 255;
		int Y = Mathf.FloorToInt(y) & 255;
		int Z = Mathf.FloorToInt(z) & 255;
		x -= Mathf.FloorToInt(x);
		y -= Mathf.FloorToInt(y);
		z -= Mathf.FloorToInt(z);
		float u = Fade(x);
		float v = Fade(y);
		float w = Fade(z);
		//## Les 8 coins du cube qui contient le point
		int A = p[X] + Y, AA = p[A] + Z, AB = p[A + 1] + Z;
		int B = p[X + 1] + Y, BA = p[B] + Z, BB = p[B + 1] + Z;
		return Lerp(w, Lerp(v, Lerp(u, Grad(p[AA], x, y, z), Grad(p[BA], x - 1, y, z)),
		                       Lerp(u, Grad(p[AB], x, y - 1, z), Grad(p[BB], x - 1, y - 1, z))),
		               Lerp(v, Lerp(u, Grad(p[AA + 1], x, y, z - 1), Grad(p[BA + 1], x - 1, y, z - 1)),
		                       Lerp(u, Grad(p[AB + 1], x, y - 1, z - 1), Grad(p[BB + 1], x - 1, y - 1, z - 1))));
	}

	private float Fade(float t) {
		return t * t * t * (t * (t * 6 - 15) + 10);
	}

	private float Lerp(float t, float a, float b) {
		return a + t * (b - a);
	}

	//## Produit scalaire entre le point et l'un des 12 gradients choisi par le hash
	private float Grad(int hash, float x, float y, float z) {
		int h = hash & 15;
		float u = h < 8 ? x : y;
		float v = h < 4 ? y : (h == 12 || h == 14 ? x : z);
		return ((h & 1) == 0 ? u : -u) + ((h & 2) == 0 ? v : -v);
	}
}
