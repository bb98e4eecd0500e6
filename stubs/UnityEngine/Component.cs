// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour (not Unity itself): component lookups,
// the enabled flag with OnEnable/OnDisable, coroutines and Invoke, run by EngineHost.
using System;
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		internal bool awoken;
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

		internal virtual Component CloneFor(GameObject owner)
		{
			var c = (Component)MemberwiseClone();
			c.gameObject = owner;
			c.awoken = false;
			return c;
		}

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public Component GetComponent(string type) { return gameObject.GetComponent(type); }
		public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive) { return gameObject.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }
		public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { gameObject.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { gameObject.SendMessage(methodName, value, options); }
	}

	public class Behaviour : Component
	{
		bool enabledFlag = true;
		internal bool onEnabled, started;
		public bool enabled
		{
			get { return enabledFlag; }
			set
			{
				if (enabledFlag == value) return;
				enabledFlag = value;
				if (!awoken || !gameObject.activeInHierarchy) return;
				if (value) EngineHost.Wake(this);
				else EngineHost.Sleep(this, false);
			}
		}
		public bool isActiveAndEnabled { get { return enabledFlag && gameObject.activeInHierarchy; } }

		internal override Component CloneFor(GameObject owner)
		{
			var b = (Behaviour)base.CloneFor(owner);
			b.onEnabled = b.started = false;
			return b;
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return EngineHost.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		/// <summary>
		/// A name that matches no method gives null here with no error, whereas Unity logs an error
		/// that the coroutine could not be started.
		/// </summary>
		public Coroutine StartCoroutine(string methodName, object value)
		{
			object routine = EngineHost.Call(this, methodName, value);
			return EngineHost.StartCoroutine(this, (IEnumerator)routine, methodName);
		}
		public void StopCoroutine(IEnumerator routine) { EngineHost.StopCoroutines(this, c => c.Root == routine); }
		public void StopCoroutine(Coroutine routine) { EngineHost.StopCoroutines(this, c => c == routine); }
		public void StopCoroutine(string methodName) { EngineHost.StopCoroutines(this, c => c.MethodName == methodName); }
		public void StopAllCoroutines() { EngineHost.StopCoroutines(this, c => true); }

		public void Invoke(string methodName, float time) { EngineHost.AddInvoke(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { EngineHost.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { EngineHost.CancelInvoke(this, null); }
		public void CancelInvoke(string methodName) { EngineHost.CancelInvoke(this, methodName); }
	}
}
