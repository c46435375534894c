/*
 * Wraps the heroType enum, whose first value none equals 0.
 */
using UnityEngine;

public class Scr_Type {
    public enum heroType
    {
        none, block , gun 
    };

}
