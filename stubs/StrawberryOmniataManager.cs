// Stand-in for the Omniata analytics service: sends nothing, logs and keeps each event it is told
// so a run or a test can read them.
using System.Collections.Generic;
using UnityEngine;
using StrawberryShortcake.Shop;

public class StrawberryOmniataManager : MonoBehaviour
{
	public static StrawberryOmniataManager Instance { get; private set; }

	public List<string> events = new List<string>();

	void Awake()
	{
		Instance = this;
	}

	void Track(string ev)
	{
		events.Add(ev);
		Debug.Log("Omniata: " + ev);
	}

	public void OnStartGame() { Track("start_game"); }

	public void OnQuitGame() { Track("quit_game"); }

	public void TrackUiMenu(string menu) { Track("ui_menu " + menu); }

	public void TrackUiPopup(string popup) { Track("ui_popup " + popup); }

	public void TrackPurchase(string product, float price) { Track("purchase " + product + " " + price); }

	public void TrackVirtualPurchase(string item, CurrencyType currency, int amount, string extra)
	{
		Track("virtual_purchase " + item + " " + currency + " " + amount + " " + extra);
	}
}
