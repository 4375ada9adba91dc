using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// List of Animations for a particular scene or object.
/// Is attached to a Prefab object.
/// </summary>
public class TweenList : MonoBehaviour{
	
	public CustomNguiTween[] localTweens;

	void Awake () {
	}

	/// <summary>
	/// Tweens register in Start, so they can be played by name only after this object's Start has
	/// run.
	/// </summary>
	void Start () {
		foreach(CustomNguiTween localTween in localTweens) {
			CustomUnitySingleton<TweenManger>.Instance.addTween(localTween);
		}
	}
	
	/// <summary>
	/// Custom class with the animations.
	/// </summary>
	[System.Serializable]
	public class CustomNguiTween {

        public string name;
        public GameObject[] tweens;
        /// <summary>
        /// This selects which UITweener components on each object join the group.
        /// </summary>
        public int tweenGroup;

		/// <summary>
		/// TweenManger.addTween fills this list.
		/// </summary>
		[HideInInspector]
		public List<UITweener> listTween = new List<UITweener>();
	}

}
