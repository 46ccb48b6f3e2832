using UnityEngine;

public class CreateTreeInRuntime : MonoBehaviour {
}
