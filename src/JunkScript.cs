/*
 * Holds only a level string; no behaviour of its own.
 */
using UnityEngine;

[System.Serializable]
public class JunkScript : MonoBehaviour
{
    public string level = "";
}
