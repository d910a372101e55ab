/*
 * Before a race loads, compares the selected car's tier with the tier the current race needs, then
 * either loads the race or shows a warning about how to match the two.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CheckTier : MonoBehaviour
{
    public GameObject WarningWindow;
    public Text WarningText;

    public void Load()
    {
        StartCoroutine(CheckAndLoad());
    }

    IEnumerator CheckAndLoad()
    {
        // The tier check runs only after the current frame ends, and a match loads the race
        // through the LoadLevel component on this object.
        yield return new WaitForEndOfFrame();
        if (CarStats.staticTier == RaceProgression.GetTier())
        {
            GetComponent<LoadLevel>().loadLevel(true);
        }
        else
        {
            WarningWindow.SetActive(true);

            // A car of higher tier is pointed to the free restrictor plate, and a lower one to
            // upgrading or changing cars.
            if (CarStats.staticTier > RaceProgression.GetTier())
            {
                WarningText.text = string.Format("You have selected a tier {0} car, but the race you currently need to beat requires a tier {1} car. You can choose another car or temporarily decrease your car's tier for free in modshop -> upgrade -> tuning -> restrictor plate. Don't forget to derestrict your car later!", CarStats.staticTier, RaceProgression.GetTier());
            }
            else
            {
                WarningText.text = string.Format("You have selected a tier {0} car, but the race you currently need to beat requires a tier {1} car. You can upgrade your car, choose another one, or buy a new one.", CarStats.staticTier, RaceProgression.GetTier());
            }
        }
    }
}
