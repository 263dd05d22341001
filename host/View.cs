using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	/// <summary>
	/// What a player sees: the UI state and its visible groups, the HUD's coins, diamonds, level
	/// and XP bar, the patients and their rooms, the open popup and its text, the music playing.
	/// </summary>
	public static class View
	{
		public static string Describe()
		{
			StringBuilder text = new StringBuilder();
			text.AppendLine("state:    " + UISystem.currentState + " (game state " + UISystem.currentGamestate + ")");
			text.AppendLine("visible:  " + string.Join(", ", VisibleGroups()));
			if(MainScene.ingameUI != null && Shows(MainScene.ingameUI))
			{
				text.AppendLine("coins:    " + MainScene.ingameUI.valueCoins.txtValue.text);
				text.AppendLine("diamonds: " + MainScene.ingameUI.valueDiamonds.txtValue.text);
				text.AppendLine("level:    " + MainScene.ingameUI.txtLevel.text + " (xp " + PlayerData.playerXP + ", bar " + MainScene.ingameUI.imgXpfill.fillAmount.ToString("0.00") + ")");
				text.AppendLine("buttons:  " + string.Join(", ", EventButtons()));
			}
			text.AppendLine("played:   " + PlayerData.totalGameTime.ToString("0") + " s");
			text.AppendLine("patients: " + string.Join(", ", Patients()));
			text.AppendLine("popup:    " + Popup());
			text.AppendLine("store:    " + (StoreShown() ? "open" : "closed"));
			text.AppendLine("music:    " + Music());
			return text.ToString();
		}

		public static List<string> VisibleGroups()
		{
			List<string> names = new List<string>();
			if(UISystem.groups == null){
				return names;
			}
			foreach(UIGroup group in UISystem.groups)
			{
				if(Shows(group)){
					names.Add(group.name);
				}
			}
			return names;
		}

		/// <summary>
		/// Whether the group is on screen: its animator has brought it in and not yet out (the
		/// inventory's bar stays in as "bar", deco mode as "selected").
		/// </summary>
		public static bool Shows(UIGroup _group)
		{
			if(!_group.gameObject.activeInHierarchy){
				return false;
			}
			if(_group.animator == null){
				return true;
			}
			AnimatorStateInfo state = _group.animator.GetCurrentAnimatorStateInfo(0);
			return state.IsName("visible") || state.IsName("switch") || state.IsName("bar") || state.IsName("selected");
		}

		/// <summary>
		/// The HUD's event buttons on screen with their counts.
		/// </summary>
		public static List<string> EventButtons()
		{
			List<string> list = new List<string>();
			foreach(EventButton button in MainScene.ingameUI.eventButtons.GetComponentsInChildren<EventButton>())
			{
				list.Add(button.type + " " + button.count);
			}
			return list;
		}

				public static List<string> Patients()
		{
			List<string> list = new List<string>();
			foreach(AnimalData animal in Make.All<AnimalData>())
			{
				list.Add(animal.animalName + " (" + animal.disease + ") in " + (animal.currentRoom != null ? animal.currentRoom.roomName : "none"));
			}
			return list;
		}

		/// <summary>
		/// The popup on screen and its text, or "none".
		/// </summary>
		public static string Popup()
		{
			if(MainScene.popups == null || !MainScene.popups.IsPopupOpen() || !Shows(MainScene.popups)){
				return "none";
			}
			foreach(Popup popup in MainScene.popups.GetComponentsInChildren<Popup>())
			{
				return popup.type + (popup.texts.Length > 0 && !string.IsNullOrEmpty(popup.texts[0].text) ? ": " + popup.texts[0].text : "");
			}
			return "none";
		}

		/// <summary>
		/// Whether the store is on screen: its animator's "mode" is a page's (hidden is below 0).
		/// </summary>
		public static bool StoreShown()
		{
			return MainScene.storeUI != null && MainScene.storeUI.GetComponent<Animator>().GetInteger("mode") >= 0;
		}

				public static string Music()
		{
			AudioSource source = MainScene.music != null ? MainScene.music.GetComponent<AudioSource>() : null;
			return source != null && source.isActiveAndEnabled && source.isPlaying && source.clip != null ? source.clip.name : "none";
		}
	}
}
