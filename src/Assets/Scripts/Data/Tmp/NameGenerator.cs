/*
 * Each read of GetRandomName returns a random entry of possibleNames, or an empty string when the
 * list is empty.
 */
using UnityEngine;
using System.Collections.Generic;

using System;

public class NameGenerator<T> {
    public List<string> possibleNames;
    public string GetRandomName { get { return possibleNames.Count > 0 ? possibleNames[UnityEngine.Random.Range(0,possibleNames.Count)] : string.Empty; } }
}
