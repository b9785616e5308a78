/*
 * Unity component with no members, so attaching it adds no behaviour.
 */
using UnityEngine;
using UnityEngine.UI;


public class ConstrainedNotifier : MonoBehaviour {
}
