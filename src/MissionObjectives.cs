/*
 * Exposes a public instructions string and mission time float, with no behaviour.
 */
using UnityEngine;

public class MissionObjectives : MonoBehaviour
{
    public string instructions;
    public float missionTime;
	
}
