using UnityEngine;

namespace Host
{
	/// <summary>
	/// The animator controllers of the scene. A UI group's controller: "init" (the default state,
	/// also after a Rebind: sends initialization as it is left), "hidden", "appear" (sends visible,
	/// and the extra events given, as it is left), "visible", "disappear" (sends leftHide as it is
	/// left); "show" moves between them; "hide_instant" goes to "hidden_instant" at once (sends
	/// hidden as it is entered). The popups' controller adds "switch" (sends switched as it is left).
	/// </summary>
	public static class Animators
	{
		public const float fadeTime = 0.3f;

		public static Animator UiGroup(GameObject _obj, params UIAnimEventType[] _appearEvents)
		{
			AnimatorController controller = UiController(_appearEvents);
			return Attach(_obj, controller);
		}

		public static Animator Popups(GameObject _obj)
		{
			AnimatorController controller = UiController();
			AnimatorState visible = controller.states[3];
			AnimatorState switching = controller.AddState("switch", fadeTime, false, Event(UIAnimEventType.switched));
			controller.transitions.Insert(0, Transition(visible, switching, -1f, new AnimatorCondition(AnimatorConditionMode.If, "switch")));
			controller.AddTransition(switching, visible, 1f);
			return Attach(_obj, controller);
		}

		/// <summary>
		/// DecoMode's controller: the popups' one, with "selected" (sends selected as it is entered)
		/// from "visible" while the bool "selected" is set; "switch" leaves it too.
		/// </summary>
		public static Animator DecoMode(GameObject _obj)
		{
			Animator animator = Popups(_obj);
			AnimatorController controller = (AnimatorController)animator.runtimeAnimatorController;
			AnimatorState visible = controller.states[3];
			AnimatorState selected = controller.AddState("selected", 1f, true, Event(UIAnimEventType.selected));
			controller.AddTransition(visible, selected, -1f, new AnimatorCondition(AnimatorConditionMode.If, "selected"));
			controller.AddTransition(selected, controller.states.Find(s => s.name == "switch"), -1f, new AnimatorCondition(AnimatorConditionMode.If, "switch"));
			controller.AddTransition(selected, visible, -1f, new AnimatorCondition(AnimatorConditionMode.IfNot, "selected"));
			return animator;
		}

		/// <summary>
		/// A flying reward icon: "idle"; the trigger "start" plays "grow" (sends visible as it is
		/// left) into "fly"; "fly" off plays "shrink" (sends hidden as it is left) into "gone".
		/// </summary>
		public static Animator RewardIcon(GameObject _obj)
		{
			AnimatorController controller = new AnimatorController();
			AnimatorState idle = controller.AddState("idle", 1f, true);
			AnimatorState grow = controller.AddState("grow", fadeTime, false, RewardEvent(FlyingRewardEventType.visible));
			AnimatorState fly = controller.AddState("fly", 1f, true);
			AnimatorState shrink = controller.AddState("shrink", fadeTime, false, RewardEvent(FlyingRewardEventType.hidden));
			AnimatorState gone = controller.AddState("gone", 1f, true);
			controller.AddTransition(idle, grow, -1f, new AnimatorCondition(AnimatorConditionMode.If, "start"));
			controller.AddTransition(grow, fly, 1f);
			controller.AddTransition(fly, shrink, -1f, new AnimatorCondition(AnimatorConditionMode.IfNot, "fly"));
			controller.AddTransition(shrink, gone, 1f);
			return Attach(_obj, controller);
		}

		static FlyingRewardEvent RewardEvent(FlyingRewardEventType _type)
		{
			FlyingRewardEvent behaviour = ScriptableObject.CreateInstance<FlyingRewardEvent>();
			behaviour.animEvent = _type;
			return behaviour;
		}

		/// <summary>
		/// An animator whose controller has one idle state: it only keeps its parameters.
		/// </summary>
		public static Animator Plain(GameObject _obj)
		{
			AnimatorController controller = new AnimatorController();
			controller.AddState("idle", 1f, true);
			return Attach(_obj, controller);
		}

		static AnimatorController UiController(params UIAnimEventType[] _appearEvents)
		{
			AnimatorController controller = new AnimatorController();
			AnimatorState init = controller.AddState("init", 0f, false, Event(UIAnimEventType.initialization));
			AnimatorState hidden = controller.AddState("hidden", 1f, true);
			AnimatorState appear = controller.AddState("appear", fadeTime, false, Event(UIAnimEventType.visible));
			foreach(UIAnimEventType type in _appearEvents)
			{
				appear.behaviours.Add(Event(type));
			}
			AnimatorState visible = controller.AddState("visible", 1f, true);
			AnimatorState disappear = controller.AddState("disappear", fadeTime, false, Event(UIAnimEventType.leftHide));
			AnimatorState hiddenInstant = controller.AddState("hidden_instant", 1f, true, Event(UIAnimEventType.hidden));
			controller.AddTransition(init, hidden, 0f);
			controller.AddTransition(null, hiddenInstant, -1f, new AnimatorCondition(AnimatorConditionMode.If, "hide_instant"));
			controller.AddTransition(hidden, appear, -1f, new AnimatorCondition(AnimatorConditionMode.If, "show"));
			controller.AddTransition(hiddenInstant, appear, -1f, new AnimatorCondition(AnimatorConditionMode.If, "show"));
			controller.AddTransition(appear, visible, 1f);
			controller.AddTransition(visible, disappear, -1f, new AnimatorCondition(AnimatorConditionMode.IfNot, "show"));
			controller.AddTransition(disappear, hidden, 1f);
			return controller;
		}

		static AnimatorStateTransition Transition(AnimatorState _from, AnimatorState _to, float _exitTime, params AnimatorCondition[] _conditions)
		{
			AnimatorStateTransition t = new AnimatorStateTransition();
			t.from = _from;
			t.to = _to;
			t.hasExitTime = _exitTime >= 0f;
			t.exitTime = _exitTime;
			t.conditions.AddRange(_conditions);
			return t;
		}

		static UIAnimEvents Event(UIAnimEventType _type)
		{
			UIAnimEvents behaviour = ScriptableObject.CreateInstance<UIAnimEvents>();
			behaviour.animEvent = _type;
			return behaviour;
		}

		static Animator Attach(GameObject _obj, AnimatorController _controller)
		{
			Animator animator = _obj.AddComponent<Animator>();
			animator.runtimeAnimatorController = _controller;
			return animator;
		}
	}
}
