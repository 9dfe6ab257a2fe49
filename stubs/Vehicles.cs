// Stand-ins for Edy's Vehicle Physics (EVP.VehicleController) and the IRDS racing AI (IRDSStatistics,
// IRDSCarControllerAI, IRDSLevelLoadVariables, IRDSPlaceCars). Nothing is driven here: what the
// player's car reports (lap, position, speed, wrong way) is set by the host, as a driver would.
using System.Linq;
using UnityEngine;

namespace EVP
{
    public class VehicleController : MonoBehaviour
    {
        public float maxSpeedForward = 27f, maxSpeedReverse = 12f, maxSteerAngle = 35f, defaultGroundGrip = 1f;

        /// <summary>Puts the car back on the track, facing the right way.</summary>
        public void ResetVehicle()
        {
            GetComponent<IRDSCarControllerAI>().wrongWay = false;
            print(name + " respawned");
        }
    }
}

public class IRDSCarControllerAI : MonoBehaviour
{
    public int lap = 1, position = 1;
    public float speed;
    public bool wrongWay;

    public int GetLap() => lap;
    public float GetCarSpeed() => speed;
    public bool GetWrongWay() => wrongWay;
}

public class IRDSStatistics : MonoBehaviour
{
    public int totalLaps = 2;

    public int GetTotalLaps() => totalLaps;
    public int GetCurrentCarPosition() => GameObject.FindGameObjectWithTag("Player").GetComponent<IRDSCarControllerAI>().position;
    public void StartTheRace() => IRDSPlaceCars.instance.RestartRaceAutoPositionCarsOnGrid();
}

public class IRDSLevelLoadVariables : MonoBehaviour
{
    public static IRDSLevelLoadVariables Instance;
    public float unstuckTime = 1f;
    public string selectedCar;

    void Awake() { Instance = this; }
}

public class IRDSPlaceCars : MonoBehaviour
{
    public static IRDSPlaceCars instance;

    void Awake() { instance = this; }

    /// <summary>The AI cars, then the player's at the back, on the grid at lap 1.</summary>
    public void RestartRaceAutoPositionCarsOnGrid()
    {
        var cars = GameObject.FindGameObjectsWithTag("AI").Concat(GameObject.FindGameObjectsWithTag("Player")).ToArray();
        for (int i = 0; i < cars.Length; i++)
        {
            var car = cars[i].GetComponent<IRDSCarControllerAI>();
            car.lap = 1;
            car.position = i + 1;
            car.speed = 0f;
            car.wrongWay = false;
        }
    }
}
