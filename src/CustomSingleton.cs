/*
 * Holds one ScriptableObject of type T, created when the generic type initializes.
 */
using UnityEngine;

public abstract class CustomSingleton<T> : ScriptableObject where T: ScriptableObject {
	protected static readonly T _instance = ScriptableObject.CreateInstance<T>();
	
	public static T Instance { get { return _instance; } }
}
