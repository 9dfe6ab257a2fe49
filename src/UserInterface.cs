using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One object per screen (see ScreenName) and, on the open screen, a stack of panels: the last one
/// is on top.
/// </summary>
public class UserInterface : CustomUnitySingleton<UserInterface>
{
    public GameObject[] screens;
    public GameObject storePanel;
    public AudioListener audioListener;

    private readonly List<GameObject> panels = new List<GameObject>();

    void Start()
    {
        changeScreen(DataManager.Instance.defaultScreen, null, null);
    }

    /// <summary>
    /// Hides every screen and shows this one; panel, when not null, opens on it. onDone runs once the
    /// screen is shown.
    /// </summary>
    public void changeScreen(ScreenName screen, GameObject panel, Action onDone)
    {
        foreach (GameObject screenObject in screens)
            screenObject.SetActive(false);

        AnalyticsManager.Instance.changeScreen("Screen_" + screen, new Dictionary<string, object>() {
            { "Screen", screen.ToString() }
        });

        Utils.playTween(screens[(int)screen], true, 0f, (a) =>
        {
            if (panel != null)
                goToPanel(panel);
            if (onDone != null)
                onDone();
        });
    }

    /// <summary>
    /// A screen that opens starts a new panel stack.
    /// </summary>
    public void setPanelEnabled()
    {
        panels.Clear();
    }

    public void setBasePanel(GameObject panel)
    {
        if (panels.Count == 0)
            panels.Add(panel);
        else
            panels[0] = panel;
    }

    /// <summary>
    /// Hides the panel on top and opens this one over it.
    /// </summary>
    public void goToPanel(GameObject panel)
    {
        if (panels.Count > 0)
            Utils.setVisible(panels[panels.Count - 1], false);
        panels.Add(panel);
        Utils.playTween(panel);
    }

    /// <summary>
    /// Closes panels down to this one, or only the top one when panel is null. The base panel stays.
    /// </summary>
    public void backToPanel(GameObject panel)
    {
        if (panels.Count < 2)
            return;

        do
        {
            Utils.setVisible(panels[panels.Count - 1], false);
            panels.RemoveAt(panels.Count - 1);
        } while (panel != null && panels.Count > 1 && panels[panels.Count - 1] != panel);

        Utils.playTween(panels[panels.Count - 1]);
    }

    public bool isPanelActive(GameObject panel)
    {
        return panels.Count > 0 && panels[panels.Count - 1] == panel;
    }
}
