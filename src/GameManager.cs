/*
 * Persistent singleton whose surviving instance initializes the DataManager singleton once, as it
 * wakes.
 */
using UnityEngine;

public class GameManager : CustomUnitySingletonPersistent<GameManager> {
	public enum GameType{test, mobile, web};
	public GameType gameType;
	public string bundleId;
	
	protected override void CustomAwake () {
		base.CustomAwake ();
		CustomSingleton<DataManager>.Instance.initialize();
	}
	
	void Start () {
	}
}
