/*
 * Empty MonoBehaviour named Led, with no fields or methods.
 */
using UnityEngine;

public class Led : MonoBehaviour {
}
