/*
 * Declares two MonoBehaviour types, KTPath and KTPoint, with no members.
 */
using UnityEngine;

public class KTPath : MonoBehaviour
{
}

public class KTPoint : MonoBehaviour
{

}
