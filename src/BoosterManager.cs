/*
 * Empty behaviour on the booster page's object, which UIManager holds.
 */
using UnityEngine;

public class BoosterManager : MonoBehaviour
{
}
