/*
 * Applies the chosen material index to the car's current skin and pushes the ambient colour and
 * optional skybox into the render settings, once at start and on every frame while editing outside
 * play mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AmbientLight : MonoBehaviour 
{
    public Material skyMat;
    public Color ambient = Color.white;
    public int carMatIndex;
    public CarSkinContainer car;
    void Start()
    {
        if(ParkingManager.Instance!=null)
        {
          car  =  ParkingManager.Instance.playerCar.GetComponent<CarSkinContainer>();
        }
        mcUpdate();
    }
    void Update()
    {
        if (!Application.isPlaying)
        {
            mcUpdate();
        }
    }
    void mcUpdate()
    {
        // Needs car set, either in the inspector or from the parking manager's player car in
        // Start.
        car.currentSkin.gameObject.GetComponent<CarSkinMaterial>().setMaterial(carMatIndex);
        RenderSettings.ambientLight = ambient;
        if(skyMat!=null)
        {
            RenderSettings.skybox = skyMat;
        }
    }
}
