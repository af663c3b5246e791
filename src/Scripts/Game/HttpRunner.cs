using UnityEngine;

// Runs HttpManager's coroutines.
public class HttpRunner : MonoBehaviour
{
}
