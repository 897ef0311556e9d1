// Stand-in for the AppsFlyer attribution service: sends nothing, logs and keeps the in-app
// revenues it is told.
using System.Collections.Generic;
using UnityEngine;

public class StrawberryAppsFlyerManager : MonoBehaviour
{
	public static StrawberryAppsFlyerManager Instance { get; private set; }

	public List<float> inAppRevenues = new List<float>();

	void Awake()
	{
		Instance = this;
	}

	public void OnInAppDone(float price)
	{
		inAppRevenues.Add(price);
		Debug.Log("AppsFlyer: in-app " + price);
	}
}
