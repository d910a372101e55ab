/*
 * Shows and clears a police-chase challenge tied to race progress, with state kept in ArrayPrefs
 * flags. OnEnable picks the text from progress and the ChaseChallenge flag, and shows the panel
 * only if ShowChallenge was set. Escape and Complete46 map chase results to progress values 6, 16,
 * 26, 36 and 46. CompleteChallenge acts only when that value equals current progress, and it
 * refreshes the event state either way.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChaseChallenge : MonoBehaviour
{
    public GameObject ChallengeComplete;
    public Text[] ChallengeText;
    public static readonly string[] Challenges = new[] { "Escape a police chase that lasts for 2 minutes or longer to unlock the next race.", "Incur a fine of over $8,000 and escape to unlock the next race.", "Escape a police chase that lasts for 8 minutes or longer to unlock the next race.", "Incur a fine of over $20,000 and escape to unlock the next race.", "Wreck a cop to unlock the next race." };

    static public ChaseChallenge instance { get; private set; }

    void OnEnable()
    {
        instance = this;
        // Challenges exist only at progress values ending in 6; at any other value both flags are
        // cleared, so a stale challenge does not carry over.
        if (RaceProgression.GetProgress() % 10 != 6)
        {
            ArrayPrefs.SetBool("ChaseChallenge", false);
            ArrayPrefs.SetBool("ShowChallenge", false);

            for (int i = 0; i < ChallengeText.Length; i++)
            {
                ChallengeText[i].text = string.Empty;
            }
        }
        else if (ArrayPrefs.GetBool("ChaseChallenge", false))
        {
            for (int i = 0; i < ChallengeText.Length; i++)
            {
                // Progress 16 gives (16-6)/10 = 1, the second entry, and progress 46 gives index
                // 4, the last.
                ChallengeText[i].text = Challenges[Mathf.RoundToInt((RaceProgression.GetProgress() - 6) / 10f)];
            }
        }
        else
        {
            for (int i = 0; i < ChallengeText.Length; i++)
            {
                ChallengeText[i].text = string.Empty;
            }
        }

        // Visibility is read before the flag is cleared, so a set flag shows the panel for this
        // one enable.
        gameObject.SetActive(ArrayPrefs.GetBool("ShowChallenge", false));
        ArrayPrefs.SetBool("ShowChallenge", false);
    }

    void OnDestroy()
    {
        instance = null;
    }

    public static void CompleteChallenge(int challenge)
    {
        if (challenge == RaceProgression.GetProgress())
        {
            ArrayPrefs.SetBool("ChaseChallenge", false);
            instance.ChallengeComplete.SetActive(true);
            for (int i = 0; i < instance.ChallengeText.Length; i++)
            {
                instance.ChallengeText[i].text = string.Empty;
            }
        }
        
        RaceProgression.UpdateEventEnabled();
    }

    public static void Escape(float time, int fine)
    {
        // Each threshold is checked on its own, so one escape can try several challenges, and only
        // the one matching progress takes effect.
        if (time > 120f)
        {
            CompleteChallenge(6);
            if (time > 480f)
            {
                CompleteChallenge(26);
            }
        }

        if (fine > 8000)
        {
            CompleteChallenge(16);
            if (fine > 20000)
            {
                CompleteChallenge(36);
            }
        }
    }

    public static void Complete46()
    {
        CompleteChallenge(46);
    }
}
