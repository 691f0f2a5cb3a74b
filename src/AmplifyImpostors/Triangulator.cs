/*
 * Splits a simple polygon outline into triangles by ear clipping. A constructor copies the
 * outline, optionally flipping y as 1 - y. Triangulate uses the sign of Area to fix a vertex
 * order, then repeatedly cuts off triangles that Snip accepts; Snip uses InsideTriangle to reject
 * any ear that holds another vertex. The result is a flat list of indices into Points, three per
 * triangle.
 */
namespace AmplifyImpostors
{
	public class Triangulator
	{
		private System.Collections.Generic.List<UnityEngine.Vector2> m_points = new System.Collections.Generic.List<UnityEngine.Vector2>();

		public System.Collections.Generic.List<UnityEngine.Vector2> Points => m_points;

		public Triangulator(UnityEngine.Vector2[] points)
		{
			m_points = new System.Collections.Generic.List<UnityEngine.Vector2>(points);
		}

		/// <summary>
		/// Flipping y as 1 - y mirrors the outline, which reverses its winding and the sign of
		/// Area.
		/// </summary>
		public Triangulator(UnityEngine.Vector2[] points, bool invertY = true)
		{
			if (invertY)
			{
				m_points = new System.Collections.Generic.List<UnityEngine.Vector2>();
				for (int i = 0; i < points.Length; i++)
				{
					m_points.Add(new UnityEngine.Vector2(points[i].x, 1.0f - points[i].y));
				}
			}
			else
			{
				m_points = new System.Collections.Generic.List<UnityEngine.Vector2>(points);
			}
		}

		public int[] Triangulate()
		{
			System.Collections.Generic.List<int> indices = new System.Collections.Generic.List<int>();

			int n = m_points.Count;
			if (n < 3)
				return indices.ToArray();

			int[] V = new int[n];
			// A positive area keeps the input order and any other area reverses it, so Snip always
			// walks the outline with the same winding.
			if (Area() > 0)
			{
				for (int v = 0; v < n; v++)
				{
					V[v] = v;
				}
			}
			else
			{
				for (int v = 0; v < n; v++)
				{
					V[v] = (n - 1) - v;
				}
			}

			int nv = n;
			// count limits the passes made without a cut, and it is reset after each cut; after 2
			// * nv misses the triangles found so far are returned, so the loop cannot spin forever
			// when no ear is found.
			int count = 2 * nv;

			for (int v = nv - 1; nv > 2;)
			{
				if ((count--) <= 0)
					return indices.ToArray();

				// u, v and w are three consecutive positions in V that wrap to 0; with nv = 4 and
				// v = 3 they become 3, 0, 1.
				int u = v;
				if (nv <= u)
					u = 0;
				v = u + 1;
				if (nv <= v)
					v = 0;
				int w = v + 1;
				if (nv <= w)
					w = 0;

				if (Snip(u, v, w, nv, V))
				{
					int a, b, c, s, t;

					a = V[u];
					b = V[v];
					c = V[w];
					indices.Add(a);
					indices.Add(b);
					indices.Add(c);

					// Shifting the later entries down drops the ear tip, so V always lists only
					// the vertices still on the outline.
					for (s = v, t = v + 1; t < nv; s++, t++)
					{
						V[s] = V[t];
					}
					nv--;
					count = 2 * nv;
				}
			}

			// Reversing the whole list also reverses the vertex order inside each triangle.
			indices.Reverse();
			return indices.ToArray();
		}

		private float Area()
		{
			int n = m_points.Count;
			float A = 0.0f;
			// Shoelace sum over every edge; for (0,0),(1,0),(1,1),(0,1) the terms add to 2, giving
			// an area of 1.
			for (int p = n - 1, q = 0; q < n; p = q++)
			{
				var pval = m_points[p];
				var qval = m_points[q];
				A += pval.x * qval.y - qval.x * pval.y;
			}
			return (A * 0.5f);
		}

		private bool Snip(int u, int v, int w, int n, int[] V)
		{
			int p;
			var A = m_points[V[u]];
			var B = m_points[V[v]];
			var C = m_points[V[w]];
			// Corners whose cross product is below Epsilon are collinear or turn the wrong way, so
			// they are not ears.
			if (UnityEngine.Mathf.Epsilon > (((B.x - A.x) * (C.y - A.y)) - ((B.y - A.y) * (C.x - A.x))))
				return false;

			for (p = 0; p < n; p++)
			{
				if ((p == u) || (p == v) || (p == w))
					continue;
				var P = m_points[V[p]];
				if (InsideTriangle(P, A, B, C))
					return false;
			}
			return true;
		}

		private bool InsideTriangle(UnityEngine.Vector2 pt, UnityEngine.Vector2 v1, UnityEngine.Vector2 v2, UnityEngine.Vector2 v3)
		{
			var xa = Vector2Ex.Cross(pt, v1, v2) < 0.0f;
			var xc = Vector2Ex.Cross(pt, v2, v3) < 0.0f;
			var xb = Vector2Ex.Cross(pt, v3, v1) < 0.0f;

			// The point counts as inside when all three Vector2Ex.Cross results fall on the same
			// side of zero.
			return ((xa == xc) && (xc == xb));
		}
	}
}
