/*
 * Keeps the game's progress as a set of string flags that any script reaches through the static
 * Instance assigned in Awake. PlayerTriggeredEvent records a flag and WasEventTriggered tests it.
 * The constants are the flag names that the scenes and items use. Nothing here removes a flag, so
 * progress only grows while this object lives.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public static GameManager Instance;

    // Events
    public const string EventTalkedToDeer = "EventTalkedToDeer";
    
    public const string EventTalkedToSkull = "firstTimeSkull";
    public const string EventTalkedToOctopus = "firstTimeOctopus";
    public const string EventTalkedToSpider = "firstTimeSpider";
    public const string EventTalkedToClock = "firstTimeClock";

    public const string EventKnowsAboutLeg = "knowsAboutLeg";
    public const string EventKnowsAboutHalo = "knowsAboutHalo";
    public const string EventKnowsAboutHat = "knowsAboutHat";
    
    public const string EventHasEye = "hasEye";
    public const string EventHasLeg = "hasLeg";
    public const string EventHasHalo = "hasHalo";
    public const string EventHasHat = "hasHat";
    public const string EventHasStory = "hasStory";
    
    public const string EventTriedBadger = "EventTriedBadger";
    public const string EventTriedSquirrel = "EventTriedSquirrel";
    public const string EventTriedBadgerSquirrel = "EventTriedBadgerSquirrel";

    public Camera MainCamera;

    private void Awake()
    {
        Instance = this;
    }

    private void Update()
    {
        
    }

    public void PlayerTriggeredEvent(string eventCode)
    {
        // HashSet ignores a duplicate add, so recording the same flag again changes nothing.
        _eventsTriggered.Add(eventCode);
    }

    public bool WasEventTriggered(string eventCode)
    {
        return _eventsTriggered.Contains(eventCode);
    }

    private HashSet<string> _eventsTriggered = new HashSet<string>();
}
