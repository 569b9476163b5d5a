/*
 * Splits a simple polygon into triangles by ear clipping and returns vertex indices, three per
 * triangle. Fewer than three points give an empty array. Triangulate first puts the vertex order
 * counter-clockwise using the signed Area. It then repeatedly asks Snip whether the corner at v is
 * a convex ear with no other vertex inside it, tested with InsideTriangle, and cuts each ear it
 * finds.
 */
using System.Collections.Generic;
using UnityEngine;

public class Triangulator {
	private List<Vector2> m_points = new List<Vector2>();

	public Triangulator(Vector2[] points) {
		m_points = new List<Vector2>(points);
	}

	public int[] Triangulate() {
		List<int> indices = new List<int>();

		int n = m_points.Count;
		if(n < 3)
			return indices.ToArray();

		int[] V = new int[n];
		// A positive shoelace area means the points run counter-clockwise; otherwise V is filled
		// in reverse so the loop always works counter-clockwise.
		if(Area() > 0) {
			for(int v = 0; v < n; v++)
				V[v] = v;
		}
		else {
			for(int v = 0; v < n; v++)
				V[v] = (n - 1) - v;
		}

		int nv = n;
		// count limits how many corners are tried without finding an ear. After 2*nv failures in a
		// row, for example on self-intersecting input, the partial index list is returned.
		int count = 2 * nv;

		for(int m = 0, v = nv - 1; nv > 2;) {
			if((count--) <= 0)
				return indices.ToArray();

			int u = v;
			if(nv <= u)
				u = 0;
			v = u + 1;
			if(nv <= v)
				v = 0;
			int w = v + 1;
			if(nv <= w)
				w = 0;

			if(Snip(u, v, w, nv, V)) {
				int a, b, c, s, t;
				a = V[u];
				b = V[v];
				c = V[w];
				indices.Add(a);
				indices.Add(b);
				indices.Add(c);
				m++;
				// Removing the ear tip v shifts later entries down, shrinking the working polygon
				// by one vertex.
				for(s = v, t = v + 1; t < nv; s++, t++)
					V[s] = V[t];
				nv--;
				count = 2 * nv;
			}
		}

		// Reversing the list flips each counter-clockwise triangle a, b, c into c, b, a, so the
		// output triangles wind clockwise.
		indices.Reverse();
		return indices.ToArray();
	}

	private float Area() {
		int n = m_points.Count;
		float A = 0.0f;
		// p trails q by one and wraps around. For the unit square (0,0), (1,0), (1,1), (0,1) the
		// terms sum to 2, giving an area of 1.
		for(int p = n - 1, q = 0; q < n; p = q++) {
			Vector2 pval = m_points[p];
			Vector2 qval = m_points[q];
			A += pval.x * qval.y - qval.x * pval.y;
		}
		return (A * 0.5f);
	}

	private bool Snip(int u, int v, int w, int n, int[] V) {
		int p;
		Vector2 A = m_points[V[u]];
		Vector2 B = m_points[V[v]];
		Vector2 C = m_points[V[w]];
		// In counter-clockwise order an ear must turn left. A cross product at or below
		// float.Epsilon, the smallest positive float, marks a reflex or flat corner.
		if(float.Epsilon > (((B.x - A.x) * (C.y - A.y)) - ((B.y - A.y) * (C.x - A.x))))
			return false;
		for(p = 0; p < n; p++) {
			if((p == u) || (p == v) || (p == w))
				continue;
			Vector2 point = m_points[V[p]];
			if(InsideTriangle(A, B, C, point))
				return false;
		}
		return true;
	}

	private bool InsideTriangle(Vector2 A, Vector2 B, Vector2 C, Vector2 P) {
		float ax, ay, bx, by, cx, cy, apx, apy, bpx, bpy, cpx, cpy;
		float cCROSSap, bCROSScp, aCROSSbp;

		ax = C.x - B.x; ay = C.y - B.y;
		bx = A.x - C.x; by = A.y - C.y;
		cx = B.x - A.x; cy = B.y - A.y;
		apx = P.x - A.x; apy = P.y - A.y;
		bpx = P.x - B.x; bpy = P.y - B.y;
		cpx = P.x - C.x; cpy = P.y - C.y;

		aCROSSbp = ax * bpy - ay * bpx;
		cCROSSap = cx * apy - cy * apx;
		bCROSScp = bx * cpy - by * cpx;

		// P counts as inside, including on an edge, when it lies left of or on all three edges of
		// the counter-clockwise triangle.
		return ((aCROSSbp >= 0.0f) && (bCROSScp >= 0.0f) && (cCROSSap >= 0.0f));
	}
}
