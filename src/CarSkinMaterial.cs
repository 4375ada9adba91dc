/*
 * Gives every listed object the material at the same index of its own array, and shows the spot
 * light only for index 2.
 */
using UnityEngine;

public class CarSkinMaterial : MonoBehaviour {

    [System.Serializable]
    public class GameObjectMaterial {
        public GameObject gameObject;
        public Material[] materials;
        public void setMaterial(int index) {
            // Each materials array needs at least index+1 entries.
            gameObject.renderer.material = materials[index];
        }
    }

    public GameObjectMaterial[] objects;
    public GameObject spotLight;

    void Start() {
    }

    void Update() {
    }

    public void setMaterial(int index) {
        foreach(GameObjectMaterial go in objects) {
            go.setMaterial(index);
        }
        spotLight.SetActive(index == 2);
    }
}
