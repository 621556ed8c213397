/*
 * Fires inspector events when objects named like those in target start touching, stay in contact
 * with, or stop touching this object. Collision and trigger callbacks work the same way. Matching
 * is by transform name, not by object, so any object with a target's name counts, and a name
 * listed twice fires the event twice. object_name holds the name of the last object seen by an
 * enter or stay callback and is emptied on any exit, target or not.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class UnityPhysicsTrigger : MonoBehaviour {

    [SerializeField] private List<GameObject> target;
    [SerializeField] private UnityEvent Enter_Event;
    [SerializeField] private UnityEvent Stay_Event;
    [SerializeField] private UnityEvent Exit_Event;

    public string  object_name { get; set; }
    
    private void Awake()
    {
        // Starts empty, so readers see no object before the first contact.
        object_name = string.Empty;
    }

    private void OnCollisionEnter(Collision obj)
    {
        object_name = obj.transform.name;
        for (int i = 0; i < target.Count; i++) {
            if (object_name == target[i].transform.name) {
                Enter_Event.Invoke();
            }
        }
    }

    private void OnCollisionStay(Collision obj)
    {
        if (obj != null) {
            object_name = obj.transform.name;
        }
        
        for (int i = 0; i < target.Count; i++) {
            // object_name was just set from obj, so the second test fails only when that object's
            // own name is empty.
            if (obj.transform.name == target[i].transform.name && object_name != string.Empty) {
                Stay_Event.Invoke();
            }
        }
    }

    private void OnCollisionExit(Collision obj)
    {
        // Cleared before matching, so even a non-target object leaving empties the name.
        object_name = string.Empty;
        for (int i = 0; i < target.Count; i++) {
            if (obj.transform.name == target[i].transform.name) {
                Exit_Event.Invoke();
            }
        }
    }
    
    private void OnTriggerEnter(Collider  obj)
    {
        object_name = obj.transform.name;
        for (int i = 0; i < target.Count; i++) {
            if (object_name == target[i].transform.name) {
                Enter_Event.Invoke();
            }
        }
    }

    private void OnTriggerStay(Collider  obj)
    {
        // As in OnCollisionStay, the staying object sets object_name, so another object's exit
        // does not stop the Stay events of one still inside.
        if (obj != null) {
            object_name = obj.transform.name;
        }
        for (int i = 0; i < target.Count; i++) {
            if (obj.transform.name == target[i].transform.name && object_name != string.Empty) {
                Stay_Event.Invoke();
            }
        }
    }

    private void OnTriggerExit(Collider  obj)
    {
        object_name = string.Empty;
        for (int i = 0; i < target.Count; i++) {
            if (obj.transform.name == target[i].transform.name) {
                Exit_Event.Invoke();
            }
        }
    }
}
