// Part of the plug-in stand-ins (see README): the hidden runner that gives the tween and physics
// stand-ins their frames. It lives on a "[Plugins]" object kept across scenes and is made again
// when a new scene has lost it.
using System;
using UnityEngine;

namespace Plugins
{
	internal class PluginRunner : MonoBehaviour
	{
		static PluginRunner _runner;
		static event Action<float> _tick;

		/// <summary>Calls tick(deltaTime) every frame from now on.</summary>
		public static void Add(Action<float> tick)
		{
			_tick -= tick;
			_tick += tick;
			if (_runner == null)
			{
				GameObject go = new GameObject("[Plugins]");
				DontDestroyOnLoad(go);
				_runner = go.AddComponent<PluginRunner>();
			}
		}

		void Update()
		{
			if (_tick != null) _tick(Time.deltaTime);
		}
	}
}
