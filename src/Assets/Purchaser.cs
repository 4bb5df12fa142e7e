/*
 * Declares an empty MonoBehaviour in the CompleteProject namespace, with no members.
 */
using UnityEngine;

namespace CompleteProject
{
    public class Purchaser : MonoBehaviour
    {
    }
}
