/*
 * A subclass of FlowingObject that adds no members or behaviour.
 */
using UnityEngine;

public class Wave : FlowingObject
{
    
}
