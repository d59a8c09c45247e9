// Stand-in for the rate prompt: PromptIfNetworkAvailable asks the question that the player answers
// (typed: dialog yes|no); yes is an attempt to rate, no a decline.
using System;
using UnityEngine;

public class UniRate
{
    static UniRate instance;
    public static UniRate Instance { get { return instance ?? (instance = new UniRate()); } }

    public event Action OnUserAttemptToRate;
    public event Action OnUserDeclinedToRate;

    public void PromptIfNetworkAvailable()
    {
        Player.Ask("Rate this game?", yes =>
        {
            Action answer = yes ? OnUserAttemptToRate : OnUserDeclinedToRate;
            if (answer != null) answer();
        });
    }
}
