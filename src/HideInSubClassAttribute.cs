/*
 * An empty marker attribute for serialized fields; it carries no data or behaviour of its own.
 */
using UnityEngine;

public class HideInSubClassAttribute : PropertyAttribute {

}
