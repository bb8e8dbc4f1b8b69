// Stand-in for the engine's standard assets SmoothFollow and BlurEffect: empty behaviours, since the
// scripts only switch them on.
using UnityEngine;

public class SmoothFollow : MonoBehaviour {}

public class BlurEffect : MonoBehaviour {}
