/*
 * Empty behaviour on the daily bonus page's object, held by UIManager.
 */
using UnityEngine;

public class UIDailyBonusPage : MonoBehaviour
{
}
