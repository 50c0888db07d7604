// Stand-in for the RCC car physics package's controller: empty; the example's drive command moves
// the bus.
using UnityEngine;

public class RCCCarControllerV2 : MonoBehaviour
{
}
