/*
 * Empty MonoBehaviour: it declares no fields or methods.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class bl_MouseManager : MonoBehaviour {

}
