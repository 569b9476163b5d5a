/*
 * Declares an empty MonoBehaviour with no fields or behaviour of its own.
 */
using UnityEngine;

namespace NEndLevel
{
    public class EndLevel : MonoBehaviour
    {

    }

}
