/*
 * Wraps a list of key strings in a Serializable class so it can be stored with binary
 * serialization, as DataSaver uses.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class GameKeyPool  
{
    public List<string> GameKey = new List<string>();
}
