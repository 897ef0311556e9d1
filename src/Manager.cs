using UnityEngine;

/// <summary>
/// Base of the scene's single managers: the instance registers itself in Awake and is reached
/// through Get() or Instance.
/// </summary>
public class Manager<T> : MonoBehaviour where T : Manager<T>
{
	protected static T instance;

	public static T Instance { get { return instance; } }

	public static T Get()
	{
		return instance;
	}

	protected void Awake()
	{
		instance = (T)this;
	}
}
