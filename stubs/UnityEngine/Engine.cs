// A plain stand-in for the Unity engine: the host's side of it. It runs the frames, takes the input
// for the next frame and loads the levels that the host lists. Not the engine; see README.md.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public static class Engine
	{
		internal class Coroutine { public MonoBehaviour owner; public IEnumerator routine; public double resumeAt; }

		public static List<GameObject> objects = new List<GameObject>();
		/// <summary>The game's levels in order, by name, each with the builder of its objects.</summary>
		public static List<(string name, Action build)> levels = new List<(string, Action)>();
		public static bool quit;
		internal static int nextLevel = -1;
		internal static List<Object> destroyed = new List<Object>();
		static List<Coroutine> coroutines = new List<Coroutine>();
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
		static double time;
		static Action clicked;

		/// <summary>
		/// Input for the next frame: a click (down and up), over a UI element or not, or a key. What a clicked
		/// UI element calls runs after the frame's Start calls, as the event system would in its Update.
		/// </summary>
		public static void Click(bool overUI, Action onClick) { Input.mouseDown = Input.mouseUp = true; EventSystem.overUI = overUI; clicked = onClick; }
		public static void Key(KeyCode key) { Input.key = key; }

		public static GameObject Find(string name) { return objects.FirstOrDefault(o => o.name == name); }

		/// <summary>Destroys every object of the scene and builds the level at index.</summary>
		public static void LoadLevel(int index)
		{
			objects.ForEach(o => o.destroyed = true);
			objects.Clear();
			coroutines.Clear();
			touching.Clear();
			nextLevel = -1;
			Application.loadedLevel = index;
			levels[index].build();
		}

		public static void Run(float seconds)
		{
			for(int i = 0; i < Math.Round(seconds / Time.deltaTime); i++) Frame();
		}

		public static void Frame()
		{
			MonoBehaviour[] scripts = objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToArray();
			foreach(MonoBehaviour s in scripts)
			{
				if(s.isActiveAndEnabled && !s.wasEnabled) Call(s, "OnEnable");
				s.wasEnabled = s.isActiveAndEnabled;
			}
			foreach(MonoBehaviour s in scripts.Where(s => s.isActiveAndEnabled && !s.started))
			{
				s.started = true;
				Call(s, "Start");
			}
			Action click = clicked;
			clicked = null;
			if(click != null) Guard(click, "onClick");
			foreach(MonoBehaviour s in scripts.Where(s => s.isActiveAndEnabled && s.started)) Call(s, "Update");
			Triggers();
			foreach(Animator a in objects.SelectMany(o => o.components).OfType<Animator>().Where(a => a.eventName != null && a.isActiveAndEnabled).ToArray())
			{
				a.played += Time.deltaTime;
				if(a.played >= a.eventTime && a.played - Time.deltaTime < a.eventTime) Send(a.gameObject, a.eventName);
			}
			time += Time.deltaTime;
			foreach(Coroutine c in coroutines.ToArray())
			{
				if(!c.owner || !c.owner.gameObject.activeInHierarchy) coroutines.Remove(c);
				else if(time >= c.resumeAt - 1e-6) Resume(c);
			}
			Input.mouseDown = Input.mouseUp = EventSystem.overUI = false;
			Input.key = KeyCode.None;
			foreach(Object o in destroyed.ToArray()) Remove(o);
			destroyed.Clear();
			if(nextLevel >= 0) LoadLevel(nextLevel);
		}

		internal static void Resume(Coroutine c)
		{
			coroutines.Remove(c);
			bool more = false;
			Guard(() => more = c.routine.MoveNext(), "coroutine");
			if(!more) return;
			WaitForSeconds wait = c.routine.Current as WaitForSeconds;
			c.resumeAt = time + (wait == null ? 0 : wait.seconds);
			coroutines.Add(c);
		}

		static void Call(MonoBehaviour script, string method, params object[] args)
		{
			MethodInfo m = script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if(m != null && script) Guard(() => m.Invoke(script, args), script.GetType().Name + "." + method);
		}

		/// <summary>An exception in a callback is logged and the frame goes on.</summary>
		static void Guard(Action callback, string where)
		{
			try
			{
				callback();
			}
			catch(Exception e)
			{
				Exception inner = e is TargetInvocationException ? e.InnerException : e;
				Console.WriteLine("Exception in " + where + ": " + inner.GetType().Name + ": " + inner.Message);
			}
		}

		static void Send(GameObject go, string method, params object[] args)
		{
			foreach(MonoBehaviour s in go.components.OfType<MonoBehaviour>().ToArray()) Call(s, method, args);
		}

		/// <summary>A trigger collider that another enabled collider starts to overlap gets OnTriggerEnter2D.</summary>
		static void Triggers()
		{
			Collider2D[] colliders = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<Collider2D>().Where(c => c.enabled).ToArray();
			foreach(Collider2D trigger in colliders.Where(c => c.isTrigger))
			{
				foreach(Collider2D other in colliders.Where(c => c.gameObject != trigger.gameObject))
				{
					if(!trigger.bounds.Intersects(other.bounds)) touching.Remove((trigger, other));
					else if(touching.Add((trigger, other)) && trigger.enabled)
					{
						Send(trigger.gameObject, "OnTriggerEnter2D", other);
					}
				}
			}
		}

		static void Remove(Object o)
		{
			o.destroyed = true;
			if(o is Component c) c.gameObject.components.Remove(c);
			if(!(o is GameObject go)) return;
			go.transform.SetParent(null, false);
			objects.Remove(go);
			foreach(Transform child in go.transform) Remove(child.gameObject);
		}
	}
}
