using UnityEngine;
using System.Collections.Generic;



/// <summary>
/// Class to do the switch between the 4 main scenes of the game.
/// Each switch will make the Transition fades come out from the borders of the scene
/// and will go away showing the next scene.
/// </summary>
public class TransitionManager : CustomUnitySingletonPersistent<TransitionManager> {
    public GameObject transitionPrefab;

    private Transition _transition;

    [HideInInspector]
    public bool isLocked;

    public System.Action endCallback;

    void Start() {
    } 

    /// <summary>
    /// Will make the Transition prefab load to the scene name given.
    /// </summary>
    /// <param name="sceneName">Scene name to load.</param>
    /// <param name="sceneParams">Parameters for the scene</param>
    public void navigateToScene(string sceneName, Dictionary<string, object> sceneParams = null) {

        // Calls are ignored while locked. This class sets isLocked but never clears it, so it must
        // be reset from outside before the next navigation.
        if(isLocked) {
            return;
        }

        isLocked = true;

        // transitionPrefab must carry a Transition component.
        _transition = ((GameObject) Instantiate(transitionPrefab)).GetComponent<Transition>();
        _transition.loadScene(sceneName);
    } 

}
