/*
 * Empty MonoBehaviour with no fields or methods, only namespace imports.
 */
using UnityEngine;
using UnityEngine.UI;
using Screen_cheme;

public class PopupFullInfoUser : MonoBehaviour {
}
