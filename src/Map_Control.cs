/*
 * Publishes itself as a static instance and, on start, adds each child of floor to the home list
 * in hierarchy order. Update does nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class Map_Control : MonoBehaviour
{

    public static Map_Control instance;
    public static Map_Control In
    {
        get { return instance; }
    }
    public GameObject floor;

    public List<GameObject> home;
    // Use this for initialization
    void Start()
    {
        instance = this;
        for (int i = 0; i < floor.transform.childCount; i++)
        {
            // Appends to the list as it was set in the inspector, so any entries already there are
            // kept.
            home.Add(floor.transform.GetChild(i).gameObject);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
