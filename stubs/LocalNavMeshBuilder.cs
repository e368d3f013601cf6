// Stand-in for the navigation mesh builder component: a type only, since the game's scripts just
// hold a reference to it.
using UnityEngine;

public class LocalNavMeshBuilder : MonoBehaviour
{
}
