/*
 * Holds a serialized list of strings that can be edited in the Inspector.
 */
using System.Collections.Generic;
using UnityEngine;

public class TargetExample : MonoBehaviour
{
    [SerializeField]
    public List<string> stringArray;
}
