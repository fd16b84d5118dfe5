/*
 * Exposes a list of Pull components and has no logic of its own.
 */
using System.Collections.Generic;
using UnityEngine;

public class EventUnit_Icecream_GetFavor_Manager : MonoBehaviour
{
    public List<EventUnit_Icecream_Pull> FavorList;


}
