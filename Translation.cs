/*
 * Declares the Translation class, which has no members or behavior.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Net.NetworkInformation;

public class Translation {
}
