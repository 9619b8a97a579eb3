// A plain stand-in for Unity's UI components and events, so that the game's scripts build and run
// without the engine: each holds the values the scripts set, and the events call their listeners.
using System;

namespace UnityEngine.Events {

	public class UnityEvent {
		Action calls;

		public void AddListener (Action call) {
			calls += call;
		}

		public void Invoke () {
			if (calls != null)
				calls ();
		}
	}

	public class UnityEvent<T0> {
		Action<T0> calls;

		public void AddListener (Action<T0> call) {
			calls += call;
		}

		public void Invoke (T0 arg) {
			if (calls != null)
				calls (arg);
		}
	}
}

namespace UnityEngine.UI {
	using UnityEngine.Events;

	public class Button : Component {
		public UnityEvent onClick = new UnityEvent ();

		protected override void Renew () {
			onClick = new UnityEvent ();
		}
	}

	public class Toggle : Component {
		public UnityEvent<bool> onValueChanged = new UnityEvent<bool> ();
		bool on;

		/// <summary>
		/// Setting a new value calls the onValueChanged listeners, as Unity does.
		/// </summary>
		public bool isOn {
			get { return on; }
			set {
				if (on == value)
					return;
				on = value;
				onValueChanged.Invoke (value);
			}
		}

		protected override void Renew () {
			onValueChanged = new UnityEvent<bool> ();
		}
	}

	public class Text : Component {
		public string text = "";
	}

	public class Image : Component {
		public Color color;
	}

	public class Slider : Component {
		public float value;
		public float maxValue;
	}
}
