/*
 * Plays the logo's show tween on start and, once it finishes, navigates to GameScene.
 */
using UnityEngine;

public class Preloader1 : MonoBehaviour
{
    public GameObject logo;

    // Use this for initialization
    void Start()
    {
        Utils.playTween(logo, true, 0.1f, (a) =>
        {
            CustomUnitySingletonPersistent<TransitionManager>.Instance.navigateToScene("GameScene");
        });
    }
}
