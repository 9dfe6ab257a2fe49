using UnityEngine;
using EVP;

/// <summary>
/// One race level: its countdown, its finish and its opponents.
/// </summary>
public class LevelClass : MonoBehaviour
{
    public float startCounter = 3f;

    /// <summary>
    /// The AI cars' top speed in each pack (Easy, Medium, Hard).
    /// </summary>
    public float[] opponentsSpeedByPack = { 24f, 27f, 30f };

    private IRDSCarControllerAI playerCar;
    private IRDSStatistics statistics;

    /// <summary>
    /// Finds the player's car and the level's statistics for this race.
    /// </summary>
    public void initialize()
    {
        playerCar = GameObject.FindGameObjectWithTag("Player").GetComponent<IRDSCarControllerAI>();
        statistics = GameHud.Instance.statistics[DataManager.Instance.currentLevel];
    }

    /// <summary>
    /// Each racing frame: the race is won once the player has run all laps.
    /// </summary>
    public void mUpdate()
    {
        if (playerCar.GetLap() > statistics.GetTotalLaps())
            GameHud.Instance.winGame();
    }

    public void OpponentsImprov()
    {
        foreach (GameObject opponent in GameObject.FindGameObjectsWithTag("AI"))
            opponent.GetComponent<VehicleController>().maxSpeedForward = opponentsSpeedByPack[DataManager.Instance.currentPack];
    }
}
