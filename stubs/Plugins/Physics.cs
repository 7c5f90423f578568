// Stand-in for the game's circle-body physics engine (namespace Physics): bodies added to
// APEngine (until removed) move by their velocity (a displacement per frame) every frame, on the
// hidden plug-in runner, and overlapping circles are pushed apart along the line between their
// centres.
using System.Collections.Generic;
using UnityEngine;
using Plugins;

namespace Physics
{
	public class CirclePhysBody
	{
		public Vector3 position;
		public Vector3 velocity;
		public float radius;

		public CirclePhysBody(float x, float y, float radius)
		{
			position = new Vector3(x, y, 0);
			this.radius = radius;
		}
	}

	public static class APEngine
	{
		static readonly List<CirclePhysBody> _bodies = new List<CirclePhysBody>();

		public static void AddBody(CirclePhysBody body)
		{
			if (!_bodies.Contains(body)) _bodies.Add(body);
			PluginRunner.Add(Step);
		}

		public static void RemoveBody(CirclePhysBody body)
		{
			_bodies.Remove(body);
		}

		static void Step(float dt)
		{
			foreach (CirclePhysBody b in _bodies) b.position += b.velocity;
			for (int i = 0; i < _bodies.Count; i++)
			{
				for (int j = i + 1; j < _bodies.Count; j++)
				{
					CirclePhysBody a = _bodies[i], b = _bodies[j];
					Vector3 d = b.position - a.position;
					float dist = d.magnitude, overlap = a.radius + b.radius - dist;
					if (overlap <= 0) continue;
					Vector3 n = dist > 1e-5f ? d / dist : Vector3.right;
					a.position -= n * (overlap / 2);
					b.position += n * (overlap / 2);
				}
			}
		}
	}
}
