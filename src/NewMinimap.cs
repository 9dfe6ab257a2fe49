/*
 * Makes one minimap marker per race car by cloning a template under this object, named after the
 * car. It keeps the clones so that DestroyAll can remove them. A second InitMinimap without
 * DestroyAll adds a second set of markers.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The race minimap: a marker for each Player and AI car.
/// </summary>
public class NewMinimap : CustomUnitySingleton<NewMinimap>
{
    public GameObject playerMarker, opponentMarker;

    private readonly List<GameObject> markers = new List<GameObject>();

    public void InitMinimap()
    {
        addMarker(playerMarker, GameObject.FindGameObjectWithTag("Player"));
        foreach (GameObject opponent in GameObject.FindGameObjectsWithTag("AI"))
            addMarker(opponentMarker, opponent);
    }

    private void addMarker(GameObject marker, GameObject car)
    {
        GameObject newMarker = Instantiate(marker, transform);
        newMarker.name = car.name;
        newMarker.SetActive(true);
        markers.Add(newMarker);
    }

    public void DestroyAll()
    {
        foreach (GameObject marker in markers)
            Destroy(marker);
        // Clear drops the destroyed references, so the next InitMinimap starts with an empty list.
        markers.Clear();
    }
}
