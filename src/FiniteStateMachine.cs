/*
 * Declares a component with one untyped public field and no behaviour.
 */
using UnityEngine;

public class FiniteStateMachine : MonoBehaviour {

	public object placeHolder;
}
