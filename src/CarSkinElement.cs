using UnityEngine;

/// <summary>
/// Holds game objects of the each skin
/// </summary>
public class CarSkinElement : MonoBehaviour {

    /// <summary>
    /// These are held per skin so callers reach the lights of whichever skin is current.
    /// </summary>
    public GameObject brakeLights;
    public GameObject reverseLights;

    void Start() {

    }
}
