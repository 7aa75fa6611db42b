/*
 * Port type with no behaviour of its own, so every pull on it gives null or an empty array and
 * impulses do nothing.
 */
using UnityEngine;

[System.Serializable]
public class PathPort : NiModularBase.Port {

}
